/*
 * Gives a module its own level in front of a shared ILogger. Log filters against that level and
 * then forces the message through, so the shared logger's level does not filter it again.
 */
using System;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class ModularLogger: ILogger
	{
		private readonly ILogger _logger;
		private readonly string _loggerName;

		internal ModularLogger(ILogger logger, DebugLevelType level, string loggerName)
		{
			_logger = logger;
			LogLevel = level;
			_loggerName = loggerName;

			// Forced so that the creation notice appears whatever the levels are.
			_logger.ForcedLog(DebugLevelType.Debug, string.Format("ModularLogger('{0}') - created with LogLevel: {1}", loggerName, LogLevel.Label()));
		}

		public DebugLevelType LogLevel { get; set; }

		public void Log(DebugLevelType level, string format, params object[] args)
		{
			if(level <= LogLevel)
			{
				_logger.ForcedLog(level, format, args);
			}
		}

		public void ForcedLog(DebugLevelType level, string format, params object[] args)
		{
			_logger.ForcedLog(level, format, args);
		}

		/// <summary>
		/// Unlike Log, forwards to LogException, so any level check in the wrapped logger still
		/// applies.
		/// </summary>
		public void LogException(DebugLevelType level, string contextTag, Exception ex)
		{
			if(level <= LogLevel)
			{
				_logger.LogException(level, contextTag, ex);
			}
		}

		public void LogEvent(int eventId, params object[] args)
		{
			_logger.LogEvent(eventId, args);
		}
	}
}
