using System;
using System.Diagnostics;

using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
    /// <summary>
    /// Writes the message to the trace output when DebugLevel is less than or equal to current DebugLevel.
    /// Usage:
    /// Logger.Instance.AddFacility(new DebugLog());
    /// </summary>
    public class DebugLog : LoggingFacility
    {
        public DebugLog() { }

        public DebugLog(int processId) : base(processId) { }

        /// <summary>
        /// Plain Write is not split on line breaks, so only the start of the text gets the prepared
        /// prefix.
        /// </summary>
        public override void Write(string message)
        {
            Trace.Write(PrepareMessage(null, message));
        }

        /// <summary>
        /// Each line is prepared separately. Example: "a" + NewLine + "b" gives two trace lines,
        /// each with its own prefix.
        /// </summary>
        public override void WriteLine(string message)
        {
            // Format the message so that all lines are logged wih the current format String.
            String[] m = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            foreach (String s in m)
            {
                Trace.WriteLine(PrepareMessage(null, s));
            }
        }

        public override void Write(DebugLevelType messageLevel, string message)
        {
            // Drops messages less severe than this facility's threshold.
            if (messageLevel > DebugLevel)
            {
                return;
            }

            Trace.Write(PrepareMessage(messageLevel, message));
        }

        public override void WriteLine(DebugLevelType messageLevel, string message)
        {
            if (messageLevel > DebugLevel)
            {
                return;
            }

            this.ForcedWriteLine(messageLevel, message);
        }

        /// <summary>
        /// Bypasses DebugLevel. It is reached through WriteLine only after filtering there.
        /// </summary>
        public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
        {
            // Format the message so that all lines are logged wih the current format String.
            String[] m = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            foreach (String s in m)
            {
                Trace.WriteLine(this.PrepareMessage(messageLevel, s));
            }
        }
    }
}
