/*
 * Rebuilds LogLevels from application settings and reports which levels changed.
 * GetUpdatedLogLevels calls GetLogLevels, then compares the result type by type with the old
 * levels.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class LogLevelsConfigHelper
	{
		public string AppName { get; set; } = "Application";

		/// <summary>
		/// Only types already in currentLevels are carried over, and a setting name for any other
		/// type is ignored. For example, name "Lvl.X" for X with the setting "Lvl.X"="3" sets X to
		/// (DebugLevelType)3 without checking that the value is defined. A missing or non-numeric
		/// setting keeps X's current level.
		/// </summary>
		public LogLevels GetLogLevels(
			Dictionary<LoggingType, string> logSettingNames,
			NameValueCollection appSettings,
			LogLevels currentLevels)
		{
			var logLevels = new LogLevels();

			var updatableLoggingTypes = currentLevels.GetLoggingTypes();
			foreach(var type in updatableLoggingTypes)
			{
				int appSettingValue;
				if(logSettingNames.ContainsKey(type)
					&& int.TryParse(appSettings[logSettingNames[type]], out appSettingValue))
				{
					logLevels.SetLogLevel(type, (DebugLevelType) appSettingValue);
				}
				else
				{
					logLevels.SetLogLevel(type, currentLevels.GetLogLevel(type));
				}
			}

			return logLevels;
		}

		public bool GetUpdatedLogLevels(
			Dictionary<LoggingType, string> logSettingNames,
			NameValueCollection appSettings,
			LogLevels oldLevels,
			out LogLevels logLevels)
		{
			// logLevels is always a new object, even when the method returns false.
			logLevels = GetLogLevels(logSettingNames, appSettings, oldLevels);

			bool updated = false;
			var updatableLoggingTypes = logLevels.GetLoggingTypes();
			foreach(var type in updatableLoggingTypes)
			{
				if(oldLevels.GetLogLevel(type) != logLevels.GetLogLevel(type))
				{
					var prevLevel = oldLevels.GetLogLevel(type);
					var curLevel = logLevels.GetLogLevel(type);

					// Each changed type is written as one line showing both the level names and
					// their numeric values.
					Logger.Instance.WriteLine(string.Format("{0} {1} Level updated from {2} ", AppName, type, prevLevel)
						+ string.Format("({0}) to {1} ({2})", (int)prevLevel, curLevel, (int)curLevel));
					
					updated = true;
				}
			}

			return updated;
		}
	}
}
