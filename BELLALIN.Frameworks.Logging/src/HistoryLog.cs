/*
 * Keeps recent log lines in memory and writes them to a new file only when a dump happens. Every
 * write splits the message into lines and stores each one raw, with its time, thread, task and
 * level, in a queue that reuses its oldest entry once full; all formatting waits until Dump. A
 * write at or below triggerLevel_, or any ForcedWriteLine, calls Dump until autoDumpLimit_
 * automatic dumps have run. Dump writes the static header lines, then the formatted queue, and
 * then empties the queue, so each file holds only what came after the previous dump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using BELLALIN.Interfaces.Logging;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace BELLALIN.Frameworks.Logging
{
    /// <summary>
    /// Writes all messages to memory. Would dump the queue to file if message with Debug Level &lt;= trigger Level is found.
    /// </summary>
    public class HistoryLog : LoggingFacility
    {
        /// <summary>
        /// Leveled writes whose level compares less than or equal to this start an automatic dump;
        /// untyped writes carry a null level, which compares false, so they never do.
        /// </summary>
        private readonly DebugLevelType triggerLevel_;
        private readonly string fileName_;

        /// <summary>
        /// Header lines added by AddStaticMessage; nothing removes them, so every dump repeats all
        /// of them.
        /// </summary>
        private readonly Queue<HistoryEntry> staticMessageQueue_ = new Queue<HistoryEntry>();
        /// <summary>
        /// Grows to maxQueueSize_ + 1 entries and then stays there: with maxQueueSize_ 2, the
        /// fourth line finds Count 3 &gt; 2 and reuses the oldest entry.
        /// </summary>
        private readonly Queue<HistoryEntry> messageQueue_;

        private readonly StringBuilder messageBuilder_ = new StringBuilder(1024);

        private readonly int maxQueueSize_;
        /// <summary>
        /// Caps automatic dumps for the life of the instance; direct calls to Dump are not counted,
        /// and a limit of 0 or less turns automatic dumps off.
        /// </summary>
        private readonly int autoDumpLimit_;
        private int autoDumpCount_;
        private readonly object autoDumpLock_ = new object();
        /// <summary>
        /// Held while a dump picks and creates its file, so dumps at the same time get different
        /// names.
        /// </summary>
        private static readonly object dumpFileNameLock_ = new object();

        /// <summary>
        /// One recorded line; an entry taken off the full queue is overwritten in place instead of
        /// a new one being allocated.
        /// </summary>
        private class HistoryEntry
        {
            public DateTime DateTime;
            public int ThreadId;
            /// <summary>
            /// Null when the write did not run inside a Task, and then the task id is left out of
            /// the dumped line.
            /// </summary>
            public int? TaskId;
            /// <summary>
            /// Null for the untyped Write and WriteLine, and shown as [Always] in a dump.
            /// </summary>
            public DebugLevelType? MessageLevel;
            public string Message;
        }

        public HistoryLog(DebugLevelType triggerLevel, string fileName, int maxQueueSize, int autoDumpLimit)
        {
            this.triggerLevel_ = triggerLevel;
            this.maxQueueSize_ = maxQueueSize;
            this.autoDumpLimit_ = autoDumpLimit;
            
            // Only the starting capacity; a negative maxQueueSize makes the Queue constructor
            // throw.
            this.messageQueue_ = new Queue<HistoryEntry>(this.maxQueueSize_);

            this.fileName_ = fileName;
            // Only the directory is made here; no file exists until the first dump.
            PrepareDirectory(this.fileName_);
        }

        private static void PrepareDirectory(string fileName)
        {
            // Get the directory name; a bare file name lies in the current directory.
            var directoryName = Path.GetDirectoryName(Path.GetFullPath(fileName));

            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
        }

        public void Dump()
        {
            // The name comes back already created as an empty file, which this StreamWriter then
            // opens and overwrites.
            String fileName = HistoryLog.GenerateUniqueLogFileName(this.fileName_);

            using (TextWriter textWriter = new StreamWriter(fileName))
            {
                textWriter.WriteLine(new String('*', 100));
                // Header lines go out as stored, without time, prefix or level.
                lock (staticMessageQueue_)
                {
                    foreach (HistoryEntry staticEntry in staticMessageQueue_)
                    {
                        textWriter.WriteLine(staticEntry.Message);
                    }
                }
                textWriter.WriteLine(new String('*', 100));

                // The queue stays locked through the whole file write, so writers on other threads
                // wait until the dump finishes.
                lock (this.messageQueue_)
                {
                    foreach (HistoryEntry entry in this.messageQueue_)
                    {
                        textWriter.WriteLine(PrepareMessage(entry));
                    }

                    this.messageQueue_.Clear();
                }
            }
        }

        /// <summary>
        /// Formats a stored entry with the values captured at write time, not the current time or
        /// thread, in a fixed order: time, prefix, process id, thread id, task id, level, message.
        /// </summary>
        private string PrepareMessage(HistoryEntry entry)
        {
            string message = String.Empty;
            lock (this.messageBuilderLockObject_)
            {
                this.messageBuilder_.Length = 0;

                if (this.TimeFormatString != null)
                {
                    this.messageBuilder_.Append(entry.DateTime.ToString(this.TimeFormatString));
                }

                if (this.Prefix != null)
                {
                    this.messageBuilder_.Append(this.Prefix);
                }

                if (this.PrintProcessId)
                {
                    this.messageBuilder_.AppendFormat("[{0}] ", this.ProcessId);
                }

                if (this.PrintThreadId)
                {
                    this.messageBuilder_.AppendFormat("[{0}] ", entry.ThreadId);
                }

                if (this.PrintTaskId && entry.TaskId.HasValue)
                {
                    this.messageBuilder_.AppendFormat("[{0}] ", entry.TaskId);
                }

                if (this.PrintDebugLevel)
                {
                    if (entry.MessageLevel.HasValue)
                    {
                        this.messageBuilder_.AppendFormat("[{0}] ", entry.MessageLevel.Value.Label());
                    }
                    else
                    {
                        this.messageBuilder_.Append("[Always] ");
                    }
                }

                messageBuilder_.Append(entry.Message);
                message = this.messageBuilder_.ToString();
            }

            return message;
        }

        // Generate file name with date, time and counter suffix. Example: app_20150817_134727_481_0000.log
        // yyyyMMdd_HHmmss_fff represents yearmonthday_hour24minutesecond_millsecond, the counter makes the name unique.
        private static string GenerateUniqueLogFileName(string fileName)
        {
            string dumpFileName;
            int fileCounterForTheSecond = 0;
            lock (dumpFileNameLock_)
            {
                // The counter restarts at 0 on each call and climbs until a free name turns up, so
                // two dumps in the same millisecond get _0000 and _0001.
                do
                {
                    dumpFileName = string.Format("{0}\\{1}_{2}_{3:0000}{4}",
                        Path.GetDirectoryName(Path.GetFullPath(fileName)),
                        Path.GetFileNameWithoutExtension(fileName),
                        DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"), fileCounterForTheSecond++,
                        Path.GetExtension(fileName));
                } while (File.Exists(dumpFileName));

                // Created at once, so the next dump sees the name taken.
                File.Create(dumpFileName).Dispose();
            }

            return dumpFileName;
        }

        public void AddStaticMessage(string message)
        {
            // Each line of the message becomes its own header entry.
            String[] messages = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            foreach (String msg in messages)
            {
                // Written at the top of every dump.
                HistoryEntry entry = new HistoryEntry();
                entry.Message = msg;

                lock (this.staticMessageQueue_)
                {
                    this.staticMessageQueue_.Enqueue(entry);
                }
            }
        }

        public override void Write(string message)
        {
            // Both untyped overloads reach the same recorder with a null level, so each splits
            // into lines and neither can start an automatic dump.
            Write(null, message);
        }

        public override void WriteLine(string message)
        {
            Write(null, message);
        }

        public override void Write(DebugLevelType messageLevel, string message)
        {
            Write((DebugLevelType?)messageLevel, message);
        }

        private void Write(DebugLevelType? messageLevel, string message)
        {
            String[] messages = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            foreach (String msg in messages)
            {
                // Dont PrepareMessage, that defers all computations and formatting to Dump's slow path and make enqueuing faster.
                lock (messageQueue_)
                {
                    HistoryEntry entry = (this.messageQueue_.Count > this.maxQueueSize_) ?  this.messageQueue_.Dequeue() : new HistoryEntry();
                    
                    entry.DateTime = DateTime.Now;
                    entry.MessageLevel = messageLevel;
                    entry.ThreadId = Thread.CurrentThread.ManagedThreadId;
                    entry.TaskId = Task.CurrentId;
                    entry.Message = msg;

                    this.messageQueue_.Enqueue(entry);
                }
            }

            // Checked once after all lines are queued, so a multi-line message that triggers a
            // dump appears whole in the file.
            lock (this.autoDumpLock_)
            {
                if (messageLevel <= this.triggerLevel_ && this.autoDumpCount_ < this.autoDumpLimit_)
                {
                    this.Dump();
                    this.autoDumpCount_++;
                }
            }
        }

        public override void WriteLine(DebugLevelType messageLevel, string message)
        {
            Write((DebugLevelType?)messageLevel, message);
        }

        /// <summary>
        /// Records the lines as Write does, but dumps without checking the trigger level; the
        /// autoDumpLimit_ cap still applies.
        /// </summary>
        public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
        {
            String[] messages = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            foreach (String msg in messages)
            {
                lock (this.messageQueue_)
                {
                    HistoryEntry entry = (this.messageQueue_.Count > this.maxQueueSize_) ? this.messageQueue_.Dequeue() : new HistoryEntry();

                    entry.DateTime = DateTime.Now;
                    entry.MessageLevel = messageLevel;
                    entry.ThreadId = Thread.CurrentThread.ManagedThreadId;
                    entry.TaskId = Task.CurrentId;
                    entry.Message = msg;

                    this.messageQueue_.Enqueue(entry);
                }
            }

            lock (this.autoDumpLock_)
            {
                if (this.autoDumpCount_ < this.autoDumpLimit_)
                {
                    this.Dump();
                    this.autoDumpCount_++;
                }
            }
        }
    }
}
