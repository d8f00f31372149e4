using System.Collections.Generic;
using System.Reflection;

namespace BELLALIN.Interfaces.Logging
{
    /// <summary>
    /// Message and threshold levels. A message passes a filter when its level is at or below the
    /// threshold, so a larger value is more verbose. 1..8 are the syslog severities plus one
    /// (Emergency .. Debug); names that differ only in spelling share one value.
    /// </summary>
    public enum DebugLevelType
    {
        /// <summary>Has a value no other member shares: Logger drops these messages.</summary>
        ALWAYS = -1,

        NoLog = 0,
        DebugLevel0 = 0,
        DEBUG_LEVEL0 = 0,

        Emergency = 1,
        EMERGENCY = 1,
        DebugLevel1 = 1,

        Alert = 2,
        ALERT = 2,
        DebugLevel2 = 2,

        Critical = 3,
        CRITICAL = 3,
        Serious = 3,
        DebugLevel3 = 3,

        Error = 4,
        ERROR = 4,
        Err = 4,
        EXCEPTION = 4,
        DebugLevel4 = 4,

        Warning = 5,
        WARNING = 5,
        DEBUG_LEVEL5 = 5,

        Notice = 6,

        Info = 7,
        INFO = 7,
        Informational = 7,
        informational = 7,
        Med7 = 7,

        Debug = 8,
        DEBUG = 8,
        debug = 8,

        Verbose = 9,
        VERBOSE = 9,
        VERBOS = 9,
        Detail = 9,
        HIGH = 9,

        Trace = 10,
        CONN = 10,
        KEEP_ALIVE = 10,
        BUFFER = 10,
        MEDIUM = 10,

        EXTREME = 11,
        DONTKNOWME = 11,
        LOW = 11,

        All = 100,
        DBG_LEVEL_ALL = 100,
        DEBUG_LEVEL_MAX = 100
    }

    public static class DebugLevelTypeExtensions
    {
        /// <summary>Each value's first declared name, collected once.</summary>
        private static readonly Dictionary<DebugLevelType, string> labels = new Dictionary<DebugLevelType, string>();

        static DebugLevelTypeExtensions()
        {
            foreach (FieldInfo field in typeof(DebugLevelType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DebugLevelType value = (DebugLevelType)field.GetValue(null);
                if (!labels.ContainsKey(value))
                {
                    labels.Add(value, field.Name);
                }
            }
        }

        /// <summary>
        /// The first name declared for the level's value; formatting the value picks any of the
        /// names that share it.
        /// </summary>
        public static string Label(this DebugLevelType level)
        {
            string label;
            return labels.TryGetValue(level, out label) ? label : level.ToString();
        }
    }
}
