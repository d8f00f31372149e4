/*
 * Turns an integer into a DebugLevelType by parsing its decimal text, and returns Info when that
 * parse fails.
 */
using System;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public static class DebugLevelParser
	{
		public static DebugLevelType FromInt32(Int32 level)
		{
			DebugLevelType debugLevel;
			if (Enum.TryParse(level.ToString(), out debugLevel))
			{
				return debugLevel;
			}

			return DebugLevelType.Info;
		}
	}
}
