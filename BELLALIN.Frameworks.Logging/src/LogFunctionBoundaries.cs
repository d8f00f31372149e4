/*
 * Logs one line when an object is created and another when it is disposed, naming the calling
 * method and the time between the two, so a using block around some code brackets it in the log.
 * Every constructor sets the level and message and then runs the enter step, which finds the
 * caller, logs and starts a stopwatch; Dispose runs the leave step, which logs the elapsed time.
 * Both steps are conditional on DEBUG, so without it the object logs nothing.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
    // Class is NOT thread-safe. Never use this class inside a critical section.
    public class LogFunctionBoundaries : IDisposable
    {
        private readonly string message_;
        private string methodName_;
        private Stopwatch stopWatch_;
        private readonly DebugLevelType level_;

        // Logging at DebugLevelType.EXTREME is off by default hence it is used as default.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogFunctionBoundaries(string message)
        {
            // EXTREME unless a level is given; the same level is used for both the entering and
            // the leaving line.
            this.level_ = DebugLevelType.EXTREME;
            this.message_ = message;
            this.LogFunctionBoundariesEnter();
        }

        /// <summary>
        /// NoInlining keeps each constructor as its own stack frame, which the two-frame skip in
        /// the enter step depends on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogFunctionBoundaries(string format, params object[] args)
        {
            this.level_ = DebugLevelType.EXTREME;
            // Formatted once here; a bad format string throws from the constructor before anything
            // is logged.
            this.message_ = string.Format(format, args);
            this.LogFunctionBoundariesEnter();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogFunctionBoundaries(DebugLevelType level, string message)
        {
            this.level_ = level;
            this.message_ = message;
            this.LogFunctionBoundariesEnter();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogFunctionBoundaries(DebugLevelType level, string format, params object[] args)
        {
            this.level_ = level;
            this.message_ = string.Format(format, args);
            this.LogFunctionBoundariesEnter();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this.LogFunctionBoundariesLeave();
        }

        //.Based on Conditional("DEBUG") attribute, the call will get removed from compiled code on Release Builds, hence minimum performance impact on Release Builds.
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        private void LogFunctionBoundariesEnter()
        {
            try
            {
                // Skip this method and the constructor to reach the caller.
                StackTrace stackTrace = new StackTrace(2);
                StackFrame[] frames = stackTrace.GetFrames();

                if (frames == null || frames.Length == 0)
                {
                    methodName_ = "UnknownMethod";

                    Logger.Instance.WriteLine(DebugLevelType.ERROR, "Failed to get method name from stack trace, methodName_ = \"" + methodName_ + "\"");
                }
                else
                {
                    // The first frame left is the constructor's caller; its type and signature
                    // form the name, for example [App.Worker] Void Run().
                    MethodBase method = frames[0].GetMethod();
                    methodName_ = string.Format("[{0}] {1}",
                                                method.ReflectedType.FullName,
                                                method);
                }
            }
            catch (Exception ex)
            {
                methodName_ = "UnknownMethod";
                WriteLoggingError(ex);
            }

            // The entering line is written even when no name was found, and the stopwatch starts
            // only after it, so the measured time leaves out this logging.
            Logger.Instance.WriteLine(level_, string.Format("Entering Boundaries: {0}  {1}",
                                          methodName_,
                                          message_));

            stopWatch_ = Stopwatch.StartNew();
        }

        //.Based on Conditional("DEBUG") attribute, the call will get removed from compiled code on Release Builds, hence minimum performance impact on Release Builds.
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Conditional("DEBUG")]
        private void LogFunctionBoundariesLeave()
        {
            try
            {
                // Elapsed is read before the stopwatch stops; a second Dispose logs another
                // leaving line with the time frozen at the first stop.
                Logger.Instance.WriteLine(level_, string.Format("Leaving Boundaries: {0}  {1}. Time spent: {2} ms.",
                                                                methodName_,
                                                                message_,
                                                                stopWatch_.Elapsed.TotalMilliseconds));
                if (stopWatch_.IsRunning)
                {
                    stopWatch_.Stop();
                }
            }
            catch (Exception ex)
            {
                WriteLoggingError(ex);
            }
        }

        /// <summary>
        /// Logs at ERROR through the same logger, with the method name, message and full exception
        /// text.
        /// </summary>
        private void WriteLoggingError(Exception ex)
        {
            Logger.Instance.WriteLine(DebugLevelType.ERROR, string.Format("Failed to get method name from stack trace, methodName_ = \"{0}\", message_ = \"{1}\", Exception = {2}",
                                                                   methodName_,
                                                                   message_,
                                                                   ex));
        }
    }
}
