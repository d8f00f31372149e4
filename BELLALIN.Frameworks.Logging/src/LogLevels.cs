/*
 * Stores one DebugLevelType per LoggingType, with NoLog standing for a type that has no entry.
 */
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class LogLevels: ILogLevels
	{
		private Dictionary<LoggingType, DebugLevelType> levels = new Dictionary<LoggingType, DebugLevelType>();

		/// <summary>
		/// Inserts a new type or overwrites the level already stored.
		/// </summary>
		public void SetLogLevel(LoggingType component, DebugLevelType level)
		{
			if(levels.ContainsKey(component))
			{
				levels[component] = level;
			}
			else
			{
				levels.Add(component, level);
			}
		}

		/// <summary>
		/// Unlike GetLogLevel, the return value separates a missing type from one stored as NoLog.
		/// </summary>
		public bool TryGetLogLevel(LoggingType component, out DebugLevelType level)
		{
			if(levels.ContainsKey(component))
			{
				level = levels[component];
				return true;
			}
			else
			{
				level = DebugLevelType.NoLog;
				return false;
			}
		}

		public DebugLevelType GetLogLevel(LoggingType component)
		{
			return levels.ContainsKey(component)
				? levels[component]
				: DebugLevelType.NoLog;
		}

		/// <summary>
		/// ToList copies the keys, so callers may change levels while iterating over the result.
		/// </summary>
		public List<LoggingType> GetLoggingTypes()
		{ return levels.Keys.ToList(); }
	}
}
