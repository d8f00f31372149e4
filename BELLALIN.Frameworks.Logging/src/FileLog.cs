using System;
using System.Collections.Generic;
using System.IO;

using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
    /// <summary>
    /// Writes the message to the FileLog when DebugLevel is less than or equal to current DebugLevel.
    /// Retains a fixed number of logs within a given directory and deletes older logs.
    /// Usage:
    /// Logger.Instance.AddFacility(new FileLog(fileName));
    /// </summary>
    public class FileLog : LoggingFacility, IDisposable
    {
        // Writers are shared between FileLog instances that log into the same file.
        private class SharedTextWriter
        {
            /// <summary>
            /// Counts the FileLog instances that use this writer. The writer is closed only when
            /// the count returns to zero.
            /// </summary>
            public int refCount_;
            public TextWriter textWriter_;
        }

        /// <summary>
        /// Static like files_, so it guards the shared writers and their counts across instances.
        /// </summary>
        private static readonly object outputLock_ = new object();
        private readonly TextWriter textWriter_;
        /// <summary>
        /// Static and keyed by the final path, so every instance in the process that resolves to
        /// the same file shares one StreamWriter.
        /// </summary>
        private static Dictionary<string, SharedTextWriter>  files_ = new Dictionary<string, SharedTextWriter>();

        // Status of the cleanup of old backups.
        private bool backupSucceeded_;
        public bool BackupSucceeded
        {
            get { return backupSucceeded_; }
        }

        /// <summary>
        /// A fixed name is used as given, with no environment expansion and no timestamp. Because
        /// it keeps 0 backups, cleanup deletes every timestamped backup that matches this name.
        /// </summary>
        public FileLog(string fileName): this(fileName, 0, true)
        {    
        }

        public FileLog(string fileName, Int32 backUpsToRetain): this(fileName, backUpsToRetain, false)
        {
        }

        private string filename_;
        public string Filename
        {
            get { return filename_; }
        }

        public FileLog(string fileName, Int32 backUpsToRetain, bool fixedFileName)
        {
            filename_ = fileName;
            // Expansion happens before cleanup, so the backup search runs in the expanded
            // directory.
            if (!fixedFileName)
            {
                // Expand Environment Variable in fileName
                filename_ = Environment.ExpandEnvironmentVariables(fileName);
            }

            // Clean up old log files, if any. Prepare the directory naming it if it doesnt exist.
            PrepareDirectory(filename_, backUpsToRetain);

            if (!fixedFileName)
            {
                filename_ = FileLog.GenerateUniqueLogFileName(filename_);
            }


            lock (outputLock_)
            {
                SharedTextWriter s;

                if (!files_.TryGetValue(filename_, out s))
                {
                    s = new SharedTextWriter();
                    s.refCount_ = 0;
                    // Created only for the first user of a path. Later instances reuse it and only
                    // raise the count.
                    s.textWriter_ = new StreamWriter(filename_);
                    files_[filename_] = s;
                }
                s.refCount_++;

                textWriter_ = s.textWriter_;
            }
        }

        // Generate file name with date and time suffix. Example: app_20150817_134727_481.log
        // yyyyMMdd_HHmmss_fff represents yearmonthday_hour24minutesecond_millsecond which all combine to make the name unique.
        private static string GenerateUniqueLogFileName(string fileName)
        {
            // Example: "C:\Logs\app.log" becomes "C:\Logs\app_20150817_134727_481.log". The
            // timestamp is fixed-width, which makes names sort chronologically.
            return string.Format("{0}\\{1}_{2}{3}",
                                   Path.GetDirectoryName(Path.GetFullPath(fileName)),
                                   Path.GetFileNameWithoutExtension(fileName),
                                   DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"),
                                   Path.GetExtension(fileName));
        }

        // Create subdirectories for Logs. Clean old log files.
        private void PrepareDirectory(string fileName, Int32 backUpsToRetain)
        {
            // Get the directory name; a bare file name lies in the current directory.
            var directoryName = Path.GetDirectoryName(Path.GetFullPath(fileName));

            if (!Directory.Exists(directoryName))
            {
                // CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(directoryName);
            }

            this.CleanOldBackups(directoryName, fileName, backUpsToRetain);
        }

        public void Dispose()
        {
            lock (outputLock_)
            {
                SharedTextWriter s;

                // Throws if there is no entry for this path, for example when the writer was
                // already closed by the last disposal.
                if (!files_.TryGetValue(filename_, out s))
                {
                    throw new InvalidOperationException("text writer not found");
                }
                // The last reference closes the writer and removes the entry, so a later FileLog
                // with this path opens a fresh file.
                if (--s.refCount_ == 0)
                {
                    textWriter_.Close();
                    files_.Remove(filename_);
                }
            }
        }

        public override void Write(string message)
        {
            // Format the message so that all lines are logged wih the current format String.
            String[] m = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            String formattedMessageToLog = String.Empty;

            // Each line is flushed at once, so the file stays current if the process dies.
            foreach (String s in m)
            {
                if (s != null)
                {
                    lock (outputLock_)
                    {
                        formattedMessageToLog = PrepareMessage(null, s);
                        this.textWriter_.WriteLine(formattedMessageToLog);
                        this.textWriter_.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Write already ends every line, so WriteLine and Write produce the same output.
        /// </summary>
        public override void WriteLine(string message)
        {
            this.Write(message);
        }

        public override void Write(DebugLevelType messageLevel, string message)
        {
            if (messageLevel > DebugLevel)
            {
                return;
            }

            this.ForcedWriteLine(messageLevel, message);
        }

        public override void WriteLine(DebugLevelType messageLevel, string message)
        {
            this.Write(messageLevel, message);
        }

        public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
        {
            // Format the message so that all lines are logged wih the current format String.
            String[] m = message.Split(Logger.LineDelimiters, StringSplitOptions.None);

            String formattedMessageToLog = String.Empty;

            foreach (String s in m)
            {
                if (s != null)
                {
                    lock (outputLock_)
                    {
                        formattedMessageToLog = PrepareMessage(messageLevel, s);
                        this.textWriter_.WriteLine(formattedMessageToLog);
                        this.textWriter_.Flush();
                    }
                }
            }
        }

        // To clean up old log files if more than max files is present in the directory.
        // The logic below matches log files with following logfile naming convension 
        // app_20150817_134727_481.log
        private void CleanOldBackups(string directoryName, string fileName, Int32 backUpsToRetain)
        {
            // Each "?" matches one character, so only names in the timestamped format above are
            // candidates.
            var files = Directory.GetFiles(directoryName,
                                           String.Format("{0}_????????_??????_???{1}",
                                           Path.GetFileNameWithoutExtension(fileName),
                                           Path.GetExtension(fileName)));

            // Ordinal sort on the fixed-width timestamp puts the oldest files first.
            Array.Sort(files);
            try
            {
                // If there are less log files than default retaining number, there should be no issue.
                for (var i = 0; i < files.Length - backUpsToRetain; i++)
                {
                    File.Delete(files[i]);
                }

                backupSucceeded_ = true;
            }
            catch (Exception)
            {
                // Failed handling/O error. Noted. Though wouldnt throw.
                backupSucceeded_ = false;
            }
        }
    }
}
