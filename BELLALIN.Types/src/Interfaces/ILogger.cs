using System;

namespace BELLALIN.Interfaces.Logging
{
    public interface ILogger
    {
        DebugLevelType LogLevel { get; set; }

        /// <summary>Writes when level is at or below LogLevel.</summary>
        void Log(DebugLevelType level, string format, params object[] args);

        /// <summary>Writes whatever LogLevel is.</summary>
        void ForcedLog(DebugLevelType level, string format, params object[] args);

        void LogEvent(int eventId, params object[] args);

        void LogException(DebugLevelType level, string contextTag, Exception ex);
    }

    public interface ILoggerFactory<T>
    {
        T CreateLoggerInstance(string loggerName, DebugLevelType logLevel);
    }

    public interface ILogLevels
    {
        void SetLogLevel(LoggingType component, DebugLevelType level);

        bool TryGetLogLevel(LoggingType component, out DebugLevelType level);

        DebugLevelType GetLogLevel(LoggingType component);

        System.Collections.Generic.List<LoggingType> GetLoggingTypes();
    }

    /// <summary>Facilities of AppLogger, as bits of its LogOption mask.</summary>
    [Flags]
    public enum LoggerType
    {
        Syslog = 1,
        Console = 2,
        Trace = 4
    }

    /// <summary>The components that carry a level of their own (keys of LogLevels).</summary>
    public enum LoggingType
    {
    }
}
