using System;

using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
    /// <summary>
    /// Writes the message to the Console when DebugLevel is less than or equal to current DebugLevel.
    /// Writes WARNING and more severe messages in white on dark magenta.
    /// Usage:
    /// Logger.Instance.AddFacility(new Console());
    /// </summary>
    public class Console : LoggingFacility
    {
        /// <summary>
        /// Serializes console writes within this instance only; other writers to the console are
        /// not coordinated with it.
        /// </summary>
        private readonly object outputLock_ = new object();

        /// <summary>
        /// Max length to print. If max length is 0 or less, all lines are printed.
        /// </summary>
        private int lineLimit_;
        public int LineLimit
        {
            get { return lineLimit_; }
            set { lineLimit_ = value; }
        }

        /// <summary>
        /// Prepares message by truncating to specified lines and returns the prepared message.
        /// </summary>
        /// <param name="messageLevel"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        override protected string PrepareMessage(DebugLevelType? messageLevel, string message)
        {
            message = base.PrepareMessage(messageLevel, message);

            // LineLimit counts characters, not lines. Example: with a limit of 80, a 120-character
            // prepared message keeps its first 80 characters. Zero or a negative limit turns
            // truncation off.
            if ((lineLimit_ > 0) && (message.Length > lineLimit_))
            {
                // Uses the shared builder lock from the base class while cutting the prepared
                // text.
                lock (messageBuilderLockObject_)
                {
                    message = message.Remove(lineLimit_, message.Length - lineLimit_);
                }
            }

            return message;
        }

        /// <summary>
        /// Unlevelled writes skip the DebugLevel filter and the colouring, so they always reach the
        /// console.
        /// </summary>
        public override void Write(string message)
        {
            // Call the "PrepareMessage" method once only.
            message = this.PrepareMessage(null, message);

            lock (outputLock_)
            {
                System.Console.Write(message);
            }
        }

        public override void WriteLine(string message)
        {
            // Call the "PrepareMessage" method once only.
            message = this.PrepareMessage(null, message);

            lock (outputLock_)
            {
                System.Console.WriteLine(message);
            }
        }

        public override void Write(DebugLevelType messageLevel, string message)
        {
            // The lock covers the colours too, so another line is not written in them or resets
            // them mid-write.
            lock (outputLock_)
            {
                try
                {
                    // The colour is chosen before the level check. The finally block resets it even
                    // when the message is filtered out.
                    if (messageLevel == DebugLevelType.ALERT
                        || messageLevel == DebugLevelType.CRITICAL
                        || messageLevel == DebugLevelType.EMERGENCY
                        || messageLevel == DebugLevelType.ERROR
                        || messageLevel == DebugLevelType.WARNING)
                    {
                        System.Console.BackgroundColor = ConsoleColor.DarkMagenta;
                        System.Console.ForegroundColor = ConsoleColor.White;
                    }

                    // Lower DebugLevelType values are more severe. A message passes when its level is
                    // at or below the configured threshold.
                    if (messageLevel <= this.DebugLevel)
                    {
                        message = this.PrepareMessage(messageLevel, message);

                        System.Console.Write(message);
                    }
                }
                finally
                {
                    // Resetting in finally means a failed write does not leave later console output in
                    // the warning colours.
                    System.Console.ResetColor();
                }
            }
        }

        public override void WriteLine(DebugLevelType messageLevel, string message)
        {
            // This filters first; ForcedWriteLine then prints whatever level it receives.
            if (messageLevel > DebugLevel)
            {
                return;
            }

            this.ForcedWriteLine(messageLevel, message);
        }

        /// <summary>
        /// Ignores DebugLevel. Callers use it to print a line whatever the threshold is.
        /// </summary>
        public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
        {
            lock (outputLock_)
            {
                try
                {
                    if (messageLevel == DebugLevelType.ALERT
                        || messageLevel == DebugLevelType.CRITICAL
                        || messageLevel == DebugLevelType.EMERGENCY
                        || messageLevel == DebugLevelType.ERROR
                        || messageLevel == DebugLevelType.WARNING)
                    {
                        System.Console.BackgroundColor = ConsoleColor.DarkMagenta;
                        System.Console.ForegroundColor = ConsoleColor.White;
                    }

                    message = this.PrepareMessage(messageLevel, message);

                    System.Console.WriteLine(message);
                }
                finally
                {
                    System.Console.ResetColor();
                }
            }
        }
    }
}
