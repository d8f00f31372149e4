/*
 * Fans each log call out to a list of output facilities, and writes numbered events to a separate
 * event log that is not in that list. The constructor runs InitLoggers once to build that list
 * from an AppLoggerConfiguration. LogOption is a bit mask: a facility is created and added only
 * when its flag is set, in the order syslog, console, trace. The level properties read and write
 * through the created facility objects. Every public logging method catches its own exceptions and
 * reports them through Trace instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types;

namespace BELLALIN.Frameworks.Logging
{
	public class AppLogger : ILogger
	{
		/// <summary>
		/// Facility references kept alongside loggingFacilities_ so the level properties can reach
		/// each one; each stays null when InitLoggers has not created that facility.
		/// </summary>
		private Syslog slog_;
		private Console consoleLogger_;
		private DebugLog traceLogger_;
		private NTEventLog eventLog_;

		/// <summary>
		/// The facilities that Log, ForcedLog and LogException write to, in creation order;
		/// InitLoggers rebuilds this list from empty.
		/// </summary>
		private readonly List<LoggingFacility> loggingFacilities_ = new List<LoggingFacility>();

		private AppLoggerConfiguration config_;

		/// <summary>
		/// Maps a raw int to a level; an int that is not a defined DebugLevelType member returns
		/// Debug instead of being cast to an undefined value.
		/// </summary>
		public static DebugLevelType ConvertFromInt(int loglevel)
		{
			return Enum.IsDefined(typeof(DebugLevelType), loglevel) ? (DebugLevelType) loglevel : DebugLevelType.Debug;
		}

		/// <summary>
		/// Reads and writes the syslog facility's level. When that facility is missing or its
		/// LogOption bit is clear, the getter reports NoLog and the setter does nothing. A change
		/// is echoed to Trace.
		/// </summary>
		public DebugLevelType LogLevel
		{
			get
			{
				if(isSysLogEnabled()) { return slog_.DebugLevel; }
				else { return DebugLevelType.NoLog; }
			}
			set
			{
				if(isSysLogEnabled())
				{
					slog_.DebugLevel = value;
					Trace.WriteLine(string.Format("AppLogger.LogLevel - value: {0}", value));
				}
			}
		}

		/// <summary>
		/// Same rules as LogLevel, applied to the console facility.
		/// </summary>
		public DebugLevelType ConsoleLogLevel
		{
			get
			{
				if(isConsoleEnabled()) { return consoleLogger_.DebugLevel; }
				else { return DebugLevelType.NoLog; }
			}
			set
			{
				if(isConsoleEnabled())
				{
					consoleLogger_.DebugLevel = value;
					Trace.WriteLine(string.Format("AppLogger.ConsoleLogLevel - value: {0}", value));
				}
			}
		}

		/// <summary>
		/// Same rules as LogLevel, applied to the trace facility.
		/// </summary>
		public DebugLevelType TraceLogLevel
		{
			get
			{
				if(isTraceEnabled()) { return traceLogger_.DebugLevel; }
				else { return DebugLevelType.NoLog; }
			}
			set
			{
				if(isTraceEnabled())
				{
					traceLogger_.DebugLevel = value;
					Trace.WriteLine(string.Format("AppLogger.TraceLogLevel - value: {0}", value));
				}
			}
		}

		/// <summary>
		/// Holds the LoggerType bit mask copied from the configuration. The level properties check
		/// it again on each access, so clearing a bit later makes the matching property report
		/// NoLog while the facility stays in the list.
		/// </summary>
		public int LogOption
		{
			get;
			set;
		}

		/// <summary>
		/// A null configuration is replaced by one with default values, which enables syslog plus
		/// trace at Debug.
		/// </summary>
		public AppLogger(AppLoggerConfiguration config = null)
		{
			config_ = config ?? new AppLoggerConfiguration();
			InitLoggers(config_);
		}

		public void ForcedLog(DebugLevelType level, string format, params object[] args)
		{
			try
			{
				// IsEmptyOrNull decides whether format is written as-is or run through
				// string.Format. The try covers the whole loop, so a throw from one facility skips
				// the facilities after it. ForcedWriteLine is used here, which in CustomLog
				// ignores the facility's level.
				string message = args.IsEmptyOrNull() ? format : string.Format(format, args);
				foreach(var log in loggingFacilities_)
				{
					log.ForcedWriteLine(level, message);
				}
			}
			catch(FormatException ex)
			{
				Trace.TraceError("ForcedLog. invalid combination of format+args. Error={0}", ex.ToString());
				Trace.TraceError("ForcedLog. Caller Trace:");
				Trace.TraceError(Environment.StackTrace);
			}
			catch(Exception ex)
			{
				Trace.TraceError("ForcedLog. Can't Log the current message. Error = {0}", ex.ToString());
			}
		}

		public void Log(DebugLevelType level, string format, params object[] args)
		{
			try
			{
				// Formats the message once, then hands the text and level to each facility's
				// WriteLine, which in CustomLog drops messages above the facility's level. A
				// FormatException also writes the caller's stack to Trace.
				string message = args.IsEmptyOrNull() ? format : string.Format(format, args);
				foreach(var log in loggingFacilities_)
				{
					log.WriteLine(level, message);
				}
			}
			catch(FormatException ex)
			{
				Trace.TraceError("Log. invalid combination of format+args. Error = {0}", ex.ToString());
				Trace.TraceError("Log. Caller Trace:");
				Trace.TraceError(Environment.StackTrace);
			}
			catch(Exception ex)
			{
				Trace.TraceError("Log. Can't Log the current message. Error = {0}", ex.ToString());
			}
		}

		public void LogEvent(int eventId, params object[] args)
		{
			try
			{
				// The event log exists only when InitLoggers was given both a module name and a
				// file path; otherwise the call does nothing.
				if(eventLog_ != null)
				{
					eventLog_.Write(eventId, args);
				}
			}
			catch(Exception ex)
			{
				Trace.TraceError("LogEvent. Can't Log the current event. Error = {0}", ex.ToString());
			}
		}

		public void LogException(DebugLevelType level, string contextTag, Exception ex)
		{
			try
			{
				foreach(var log in loggingFacilities_)
				{
					log.WriteException(level, contextTag, ex);
				}
			}
			catch(Exception ex2)
			{
				Trace.TraceError("LogException. Can't Log the current message. Error = {0}", ex2.ToString());
			}
		}

		public void InitLoggers(AppLoggerConfiguration config)
		{
			// Clearing first keeps a repeated call from adding the same kinds of facility twice.
			loggingFacilities_.Clear();

			// For example, LogPrefix "Svc" gives "Svc: ", and a null prefix gives ": ".
			string logPrefix = string.Format("{0}: ", config.LogPrefix);
			
			LogOption = config.LogOption;

			Trace.WriteLine(string.Format("AppLogger.InitLoggers - LogOption={0} - LogPrefix={1} - FacilityID={2}", LogOption, logPrefix, config.FacilityId));

			if(isSyslogEnabled(LogOption))
			{
				slog_ = new Syslog(config.FacilityId);
				slog_.DebugLevel = config.LogLevel;
				slog_.Prefix = logPrefix;
				slog_.PrintThreadId = config.PrintThreadId;
				slog_.PrintTaskId = config.PrintTaskId;
				// PrintDebugLevel is applied only to syslog; the console and trace facilities are
				// not given this setting.
				slog_.PrintDebugLevel = config.PrintDebugLevel;
				slog_.PrintVerboseException = config.PrintVerboseException;
				loggingFacilities_.Add(slog_);
			}

			if(isConsoleEnabled(LogOption))
			{
				consoleLogger_ = new Console();
				consoleLogger_.DebugLevel = config.ConsoleLogLevel;
				consoleLogger_.Prefix = logPrefix;
				consoleLogger_.PrintThreadId = config.PrintThreadId;
				consoleLogger_.PrintTaskId = config.PrintTaskId;
				consoleLogger_.PrintVerboseException = config.PrintVerboseException;
				loggingFacilities_.Add(consoleLogger_);
			}

			if(isTraceEnabled(LogOption))
			{
				traceLogger_ = new DebugLog();
				traceLogger_.DebugLevel = config.TraceLogLevel;
				traceLogger_.Prefix = logPrefix;
				traceLogger_.PrintThreadId = config.PrintThreadId;
				traceLogger_.PrintTaskId = config.PrintTaskId;
				traceLogger_.PrintVerboseException = config.PrintVerboseException;
				loggingFacilities_.Add(traceLogger_);
			}

			// With the default configuration EventModuleName is null, so no event log is set up
			// even though EventFilePath has a default.
			if(!string.IsNullOrEmpty(config.EventModuleName) && !string.IsNullOrEmpty(config.EventFilePath))
			{
				eventLog_ = new NTEventLog("Application");

				var eventLogFile = config.EventFilePath;
				// A relative path is joined to the application base directory by plain string
				// concatenation: "eventMessages.xml" becomes BaseDirectory followed by that name.
				if(!Path.IsPathRooted(eventLogFile))
				{
					eventLogFile = AppDomain.CurrentDomain.BaseDirectory + eventLogFile;
				}

				bool eventLogStart = eventLog_.Init(eventLogFile, config.EventModuleName);
				// Logged through Log after the facilities above exist, so the Init result reaches
				// them at Debug.
				Log(DebugLevelType.Debug, "AppLogger.InitLoggers - Initialize EventLog - file: '{0}' - module: '{1}' - res: {2}", eventLogFile, config.EventModuleName, eventLogStart);
			}
		}

		/// <summary>
		/// A flag counts as set when masking leaves exactly that flag. With the default mask
		/// Syslog|Trace, syslog and trace pass and console fails.
		/// </summary>
		private bool isSyslogEnabled(int logOptions)
		{ return (logOptions & (int) LoggerType.Syslog) == (int) LoggerType.Syslog; }

		/// <summary>
		/// Differs from isSyslogEnabled only by letter case: this overload also requires the
		/// facility to exist and checks the current LogOption.
		/// </summary>
		private bool isSysLogEnabled()
		{ return slog_ != null && isSyslogEnabled(LogOption); }

		private bool isConsoleEnabled(int logOptions)
		{ return (logOptions & (int) LoggerType.Console) == (int) LoggerType.Console; }

		private bool isConsoleEnabled()
		{ return consoleLogger_ != null && isConsoleEnabled(LogOption); }

		private bool isTraceEnabled(int logOptions)
		{ return (logOptions & (int) LoggerType.Trace) == (int) LoggerType.Trace; }

		private bool isTraceEnabled()
		{ return traceLogger_ != null && isTraceEnabled(LogOption); }
	}

	/// <summary>
	/// Settings read by InitLoggers; the property initialisers are the defaults used when AppLogger
	/// receives no configuration.
	/// </summary>
	public class AppLoggerConfiguration
	{
		public string LogPrefix { get; set; }

		public int LogOption { get; set; } = (int) (LoggerType.Syslog | LoggerType.Trace);

		public DebugLevelType LogLevel { get; set; } = DebugLevelType.Debug;
		public DebugLevelType ConsoleLogLevel { get; set; }
		public DebugLevelType TraceLogLevel { get; set; } = DebugLevelType.Debug;

		public string EventModuleName { get; set; }

		public string EventFilePath { get; set; } = "eventMessages.xml";

		public int FacilityId { get; set; }

		/// <summary>
		/// Print the debug level of the message
		/// </summary>
		public bool PrintDebugLevel { get; set; } = true;

		/// <summary>
		/// Print the thread ID of the message
		/// </summary>
		public bool PrintThreadId { get; set; } = true;

		/// <summary>
		/// Print the task Id  of the message
		/// </summary>
		public bool PrintTaskId { get; set; } = true;

		/// <summary>
		/// Print the Exception in verbose mode, on multiple lines
		/// </summary>
		public bool PrintVerboseException { get; set; } = true;
	}
}
