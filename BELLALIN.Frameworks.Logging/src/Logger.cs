/*
 * Holds one process-wide list of logging facilities and hands every call to each of them in turn,
 * in the order they were added. The setters copy a setting onto each facility already in the list,
 * so a facility added later keeps its own values. Leveled calls drop ALWAYS before any facility
 * sees it, while level filtering is left to each facility. WriteException reaches only Syslog
 * facilities, and WriteStackTrace builds one text and sends it through WriteLine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
    public class Logger
    {
        /// <summary>
        /// Built once by the static initializer; every caller shares this instance and its list.
        /// </summary>
        private static readonly Logger log_ = new Logger();

        public static Logger Instance
        {
            get { return log_; }
        }

        /// <summary>
        /// Exposed as it is through the LoggingFacility property, so callers can also add or remove
        /// facilities directly.
        /// </summary>
        private readonly List<LoggingFacility> loggingFacilities_ = new List<LoggingFacility>();

        /// <summary>
        /// Facilities split multi-line messages on this, so only the exact Environment.NewLine
        /// sequence starts a new line.
        /// </summary>
        public static readonly String[] LineDelimiters = new String[] { Environment.NewLine };

        public List<LoggingFacility> LoggingFacility
        {
            get { return this.loggingFacilities_; }
        }

        /// <summary>
        /// Write-only: each facility keeps its own level, and this sets every facility now in the
        /// list to the same value.
        /// </summary>
        public DebugLevelType DebugLevel
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.DebugLevel = value;
                }
            }
        }

        public String DebugLevelAsString
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.DebugLevelAsString = value;
                }
            }
        }

        public String Prefix
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.Prefix = value;
                }
            }
        }

        public Boolean PrintThreadId
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.PrintThreadId = value;
                }
            }
        }

        public Boolean PrintTaskId
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.PrintTaskId = value;
                }
            }
        }

        public Boolean PrintProcessId
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.PrintProcessId = value;
                }
            }
        }

        public Boolean PrintDebugLevel
        {
            set
            {
                foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
                {
                    loggingFacility.PrintDebugLevel = value;
                }
            }
        }

        public void AddFacility(LoggingFacility loggingFacility)
        {
            this.loggingFacilities_.Add(loggingFacility);
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of the requested type is not found; with
        /// several of one type the first added is returned, and null when there is none.
        /// </summary>
        public LoggingFacility GetFacility(Type facilityType)
        {
            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                if (loggingFacility.GetType() == facilityType)
                {
                    return loggingFacility;
                }
            }
            return null;
        }

        public void Write(String message)
        {
            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                loggingFacility.Write(message);
            }
        }

        public void WriteLine(String message)
        {
            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                loggingFacility.WriteLine(message);
            }
        }

        public void Write(DebugLevelType messageLevel, String message)
        {
            // ALWAYS is dropped here and never reaches a facility through the leveled calls; the
            // untyped Write and WriteLine have no level and are always passed on.
            if (messageLevel == DebugLevelType.ALWAYS)
            {
                return;
            }

            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                loggingFacility.Write(messageLevel, message);
            }
        }

        public void WriteLine(DebugLevelType messageLevel, String message)
        {
            if (messageLevel == DebugLevelType.ALWAYS)
            {
                return;
            }

            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                loggingFacility.WriteLine(messageLevel, message);
            }
        }

        public void WriteLine(DebugLevelType messageLevel, string format, params object[] args)
        {
            if (messageLevel == DebugLevelType.ALWAYS)
            {
                return;
            }

            // Formatting runs only after the ALWAYS check, so a dropped message is never
            // formatted.
            string message = string.Format(format, args);

            this.WriteLine(messageLevel, message);
        }

        public void WriteException(DebugLevelType messageLevel, String callerTitle, Exception ex)
        {
            if (messageLevel == DebugLevelType.ALWAYS)
            {
                return;
            }
            
            foreach (LoggingFacility loggingFacility in this.loggingFacilities_)
            {
                // Facilities that are not Syslog get nothing from this call.
                Syslog sysLogFacility = loggingFacility as Syslog;

                if (sysLogFacility != null)
                {
                    sysLogFacility.WriteException(messageLevel, callerTitle, ex);
                }
            }
        }

        public void WriteStackTrace(DebugLevelType messageLevel, Boolean ignoreInternal)
        {
            if (messageLevel == DebugLevelType.ALWAYS)
            {
                return;
            }
            
            // Required because the locks below use the first facility's lock object.
            if (this.LoggingFacility.Count < 1)
            {
                return;
            }

            String logStackTrace = string.Empty;
            StringBuilder logStackTraceBuilder = new StringBuilder();

            // true asks for file, line and column data for each frame.
            StackTrace stackTrace = new StackTrace(true);

            // Skip the frame of this method.
            for (int i = 1; i < stackTrace.FrameCount; i++)
            {
                StackFrame frame = stackTrace.GetFrame(i);

                // With ignoreInternal set, frames that have no file name, such as code without
                // debug symbols, are left out.
                if (ignoreInternal && frame.GetFileName() == null)
                {
                    continue;
                }

                lock (this.LoggingFacility[0].messageBuilderLockObject_)
                {
                    if (logStackTraceBuilder.Length > 0)
                    {
                        logStackTraceBuilder.Append(Environment.NewLine);
                    }

                    // Each frame becomes one line, for example Void Run() [C:\src\Worker.cs:42,9],
                    // and lines are joined with newlines.
                    logStackTraceBuilder.AppendFormat("{0} [{1}:{2},{3}]", frame.GetMethod(), frame.GetFileName(),
                                                      frame.GetFileLineNumber(), frame.GetFileColumnNumber());

                }
            }

            lock (this.LoggingFacility[0].messageBuilderLockObject_)
            {
                logStackTrace = logStackTraceBuilder.ToString();
            }

            // Goes through WriteLine, so each facility applies its own level filter to the whole
            // trace.
            this.WriteLine(messageLevel, logStackTrace);

        }
    }
}
