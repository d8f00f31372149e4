/*
 * Exposes a JSON-over-HTTP GET service that client applications use to open, write to, close and
 * rename log files, and to report a problem by zipping a log folder and queueing it for upload.
 * One shared instance maps each application name to its open logs, keyed by ID strings that
 * InitLogFile issues and every other call passes back. Access to that map is serialized by a lock
 * on it. SetReportingVirtualDir should run before ReportProblem, since it sets the upload target
 * and the agent name used in the zip name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Privatia.BELLALIN.ClientServices.Common;
using System.Text.RegularExpressions;
using Ionic.Zip;
using System.Collections;
using BELLALIN.Frameworks.Logging;

namespace Privatia.BELLALIN.ClientReportingService
{
    /// <summary>
    /// Each operation maps to a GET URL whose query-string values bind to the parameters named in
    /// the template.
    /// </summary>
    [ServiceContract]
    public interface IReportingService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/InitLogFile/?FilePath={FilePath}&BackupToRetain={BackupToRetain}&ApplicationName={ApplicationName}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string InitLogFile(string FilePath = "", int BackupToRetain = 10, string ApplicationName = "ClientLog");

        [OperationContract]
        [WebGet(UriTemplate = "/CloseLogFile/?applicationName={applicationName}&logId={logID}&newFilename={newFilename}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool CloseLogFile(string applicationName, string logID, string newFilename);

        [OperationContract]
        [WebGet(UriTemplate = "/WriteLine/?message={message}&applicationName={applicationName}&logId={logID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool WriteLine(string message, string applicationName, string logID);

        [OperationContract]
        [WebGet(UriTemplate = "/SetReportingVirtualDir/?virtualDirURL={virtualDirURL}&agentName={agentName}&applicationName={applicationName}&logId={logID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool SetReportingVirtualDir(string virtualDirURL, string agentName, string applicationName, string logID);

        [OperationContract]
        [WebGet(UriTemplate = "/ReportProblem/?applicationName={applicationName}&logId={logID}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        bool ReportProblem(string applicationName, string logID);
    }

    /// <summary>
    /// One instance serves every call and calls may run in parallel, which is why each method that
    /// touches the log map locks it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ReportingService : IReportingService
    {
        private static ReportingService mInstance = new ReportingService();
        /// <summary>
        /// Read once at type initialization from the LogsDir app setting, with environment
        /// variables expanded; InitLogFile's fallback file is ClientLog.txt inside it.
        /// </summary>
        private static readonly string mLogFilesDefaultLocation = Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings["LogsDir"]);
        private static readonly string mLogFileDefaultPath = Path.Combine(mLogFilesDefaultLocation, "ClientLog.txt");

        /// <summary>
        /// Maps an application name to its open logs. An application's entry is created on its
        /// first InitLogFile and is not removed when its last log closes.
        /// </summary>
        private Dictionary<string, LocalLogs> mApplicationLogFiles = new Dictionary<string, LocalLogs>();
        
        /// <summary>
        /// Next log ID. It is shared by all applications, so IDs are unique across the whole
        /// service until the counter wraps.
        /// </summary>
        private int mIDCount = 1;
        /// <summary>
        /// Set by SetReportingVirtualDir and used as the zip name prefix in ReportProblem. If it
        /// was never set it is null, and the name then starts with a hyphen.
        /// </summary>
        private string mAgentName;

        private ReportingService() {}

        public static ReportingService GetReportingService()
        {
            return mInstance;
        }

        /// <summary>
        /// Creates the directory if needed, opens a FileLog on the path, registers it under the
        /// application with a fresh ID and writes three header lines. Returns null if the directory
        /// is still missing or anything throws.
        /// </summary>
        public string InitLogFile(string FilePath = "%LOGFILEPATH%", int BackupToRetain = 10, string ApplicationName = "ClientLog")
        {
            try
            {
                // Example: "ClientLog.txt" or "" has no backslash and becomes mLogFileDefaultPath,
                // while "%TEMP%\app\x.txt" is kept as given.
                if (FilePath == null || FilePath == "%LOGFILEPATH%" || !FilePath.Contains("\\"))
                {
                    FilePath = mLogFileDefaultPath;
                }

                // Only the directory part has its environment variables expanded; FileLog receives
                // FilePath unchanged.
                string logDirectory = Environment.ExpandEnvironmentVariables(Path.GetDirectoryName(FilePath));
                DirectoryInfo directoryInfo = new DirectoryInfo(Environment.ExpandEnvironmentVariables(logDirectory));

                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                    // DirectoryInfo caches Exists, so without Refresh the check below would still
                    // see false and skip the new directory.
                    directoryInfo.Refresh();
                }

                string id = null;

                if (directoryInfo.Exists)
                {
                    lock (mApplicationLogFiles)
                    {
                        if (!mApplicationLogFiles.ContainsKey(ApplicationName))
                        {
                            mApplicationLogFiles.Add(ApplicationName, new LocalLogs());
                        }

                        // The ID is taken and the counter advanced inside the lock, so two
                        // concurrent callers cannot get the same ID. After 2147483647 the counter
                        // restarts at "1".
                        id = mIDCount.ToString();
                        if (mIDCount == int.MaxValue)
                        {
                            mIDCount = 1;
                        }
                        else
                        {
                            mIDCount++;
                        }

                        FileLog fileLog = new FileLog(FilePath, BackupToRetain);

                        // The entry stores the expanded directory, not the file path;
                        // ReportProblem later zips that directory.
                        LocalLog localLog = new LocalLog(logDirectory, fileLog, id);

                        // Dictionary.Add throws if this ID is still open under the application;
                        // the catch then returns null.
                        mApplicationLogFiles[ApplicationName].Add(localLog.ID, localLog);

                        UploadFileHelper.GetInstance().AddLogFilesTempDir(logDirectory);

                        fileLog.TimeFormatString = "MM/dd HH:mm:ss:fff ";
                        fileLog.DebugLevel = global::BELLALIN.Interfaces.Logging.DebugLevelType.DBG_LEVEL_ALL;

                        // WriteLine takes the same lock again, which works because C# locks are
                        // re-entrant for the thread that already holds them.
                        WriteLine("Current Log file location = " + logDirectory, ApplicationName, id);
                        WriteLine("Current Log file name = " + mApplicationLogFiles[ApplicationName][id].FileLog.Filename, ApplicationName, id);
                        WriteLine("Current Log file Id = " + id, ApplicationName, id);
                    }
                }
                else
                {
                    System.Console.WriteLine("Directory " + directoryInfo.FullName + " not found");
                }

                return id;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error creating log file: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Disposes and forgets the log with this ID, then renames its file via RenameFile if
        /// newFilename is non-empty. Unknown or null names also return true; only a failed rename
        /// returns false.
        /// </summary>
        public bool CloseLogFile(string applicationName, string logID, string newFilename)
        {
            bool success = true;

            lock (mApplicationLogFiles)
            {
                if (applicationName != null
                    && mApplicationLogFiles.ContainsKey(applicationName)
                    && logID != null
                    && mApplicationLogFiles[applicationName].ContainsKey(logID))
                {
                    // The filename and timestamp are captured before the entry is removed, and
                    // only when a rename was requested. A null currentFilename is what skips the
                    // rename below.
                    string currentFilename = string.IsNullOrEmpty(newFilename) ? null : mApplicationLogFiles[applicationName][logID].FileLog.Filename;
                    string timestamp = currentFilename == null ? null : mApplicationLogFiles[applicationName][logID].Timestamp;

                    mApplicationLogFiles[applicationName][logID].FileLog.Dispose();
                    mApplicationLogFiles[applicationName][logID].FileLog = null;
                    mApplicationLogFiles[applicationName].Remove(logID);
                
                    if (currentFilename != null)
                    {
                        success = RenameFile(currentFilename, newFilename, timestamp);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Appends one line to the log. Returns false for a null application, an empty ID, an
        /// unknown application or ID, or an exception from FileLog.WriteLine.
        /// </summary>
        public bool WriteLine(string message, string applicationName, string logID)
        {
            try
            {
                lock (mApplicationLogFiles)
                {
                    if (applicationName != null
                    && mApplicationLogFiles.ContainsKey(applicationName)
                    && !string.IsNullOrEmpty(logID)
                    && mApplicationLogFiles[applicationName].ContainsKey(logID))
                    {
                        mApplicationLogFiles[applicationName][logID].FileLog.WriteLine(message);
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the URL on the shared UploadFileHelper and keeps the agent name here. Both are
        /// service-wide, so the last caller's values apply to every later ReportProblem.
        /// </summary>
        public bool SetReportingVirtualDir(string virtualDirURL, string agentName, string applicationName, string logID)
        {
            try
            {
                UploadFileHelper.GetInstance().ReportProblemVirtualDirectory = virtualDirURL;
                mAgentName = agentName;

                WriteLine("SetReportingVirtualDir virtualDirURL=" + virtualDirURL + "agentName=" + agentName, applicationName, logID);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Zips the given log's folder and queues the zip for upload. Returns false if the log is
        /// unknown or the upload step throws.
        /// </summary>
        public bool ReportProblem(string applicationName, string logID)
        {
            string logFileFolderPath;
            lock (mApplicationLogFiles)
            {
                if (applicationName == null || logID == null || !mApplicationLogFiles.ContainsKey(applicationName) || !mApplicationLogFiles[applicationName].ContainsKey(logID))
                {
                    return false;
                }

                // Only the path is copied out under the lock, so the slow zipping and upload run
                // without blocking other clients' logging.
                logFileFolderPath = mApplicationLogFiles[applicationName][logID].Path;
            }

            try
            {
                string zipFileToUpload = ZipLogs(logFileFolderPath, mAgentName, applicationName, logID);
                WriteLine("ReportProblem zipFileToUpload=" + zipFileToUpload, applicationName, logID);
                
                UploadFileHelper.GetInstance().CreateUploadJob(zipFileToUpload, UploadFileHelper.GetInstance().ReportProblemVirtualDirectory);            
                WriteLine("ReportProblem CreateUploadJob=" + UploadFileHelper.GetInstance().ReportProblemVirtualDirectory, applicationName, logID);
                return true;
            }
            catch (Exception ex)
            {
                WriteLine("ReportProblem ERROR: CreateUploadJob=" + UploadFileHelper.GetInstance().ReportProblemVirtualDirectory, applicationName, logID);
                WriteLine("ReportProblem ERROR: Exception=" + ex.Message, applicationName, logID);
                return false;
            }
        }

        /// <summary>
        /// Copies the folder's top-level .txt and .log files into a scratch subfolder, zips them
        /// into the log folder and returns the zip path. Example: agent "A" and application
        /// "ClientLog" give "A-ClientLogLog-yyyy-MM-dd-HH-mm-ss.zip".
        /// </summary>
        private string ZipLogs(string logFileFolderPath, string agentName, string applicationName, string logID)
        {
            WriteLine("ReportingService ZipLogs", applicationName, logID);
            WriteLine("ReportingService logFileFolderPath=" + logFileFolderPath, applicationName, logID);
            WriteLine("ReportingService agentName=" + agentName, applicationName, logID);

            string zipFileName = agentName + "-" + applicationName + "Log" + "-" + GetFileSystemCompliantDate() + ".zip";
            var zipFileNameFullPath = Path.Combine(logFileFolderPath, zipFileName);

            var tempLogFilesFolder = Path.Combine(logFileFolderPath, "TouchPointLogsBITSUploadTemp");
            
            using (ZipFile zip = new ZipFile())
            {
                try
                {
                    // Earlier zips end in .zip, so a later report never collects them as sources.
                    var sourceFiles = getFiles(logFileFolderPath, "*.txt|*.log", SearchOption.TopDirectoryOnly); // Get files based on critera.

                    // Stale copies are cleared first because FileInfo.CopyTo without overwrite
                    // throws when the target name already exists.
                    if (Directory.Exists(tempLogFilesFolder))
                        Directory.Delete(tempLogFilesFolder, true);

                    Directory.CreateDirectory(tempLogFilesFolder);

                    foreach (var f in sourceFiles)
                    {
                        var fileInfo = new FileInfo(f);
                        fileInfo.CopyTo(Path.Combine(tempLogFilesFolder, fileInfo.Name));
                    }
                 
                    zip.AddDirectory(tempLogFilesFolder);

                    zip.Comment = "This zip was created at " + System.DateTime.Now.ToString("G");
                    zip.Save(zipFileNameFullPath);

                    if (Directory.Exists(tempLogFilesFolder))
                        Directory.Delete(tempLogFilesFolder, true);

                    WriteLine("ReportingService zipFileNameFullPath=" + zipFileNameFullPath, applicationName, logID);
                }
                catch (Exception ex1)
                {
                    WriteLine("ReportingService Shell cannot ZIP Touch Point Log Files. Exception =" + ex1.Message, applicationName, logID);
                }
            }
         
            WriteLine("ReportingService ZipLogs done", applicationName, logID);
            return zipFileNameFullPath;
        } 

        /// <summary>
        /// Runs Directory.GetFiles once per pattern and concatenates the results in pattern order,
        /// so a file matching two patterns would appear twice.
        /// </summary>
        string[] getFiles(string SourceFolder, string Filter, SearchOption searchOption)
        {
            // ArrayList will hold all file names
            ArrayList alFiles = new ArrayList();

            // Create an array of filter string
            string[] MultipleFilters = Filter.Split('|');

            // for each filter find mathing file names
            foreach (string FileFilter in MultipleFilters)
            {
                // add found file names to array list
                alFiles.AddRange(Directory.GetFiles(SourceFolder, FileFilter, searchOption));
            }

            // returns string array of relevant file names
            return (string[])alFiles.ToArray(typeof(string));
        }

        /// <summary>
        /// Builds a local-time stamp as yyyy-MM-dd-HH-mm-ss with zero padding; for example, month 3
        /// becomes "03".
        /// </summary>
        private string GetFileSystemCompliantDate()
        {
            return DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Day.ToString().PadLeft(2, '0') +
                  "-" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Minute.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Second.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Moves oldFilename to the target derived from newFilename, then appends the outcome to
        /// whichever file remains: an error note to the old file on failure, or a success note to
        /// the new one. newFilename must not be null, because Regex.Replace throws on null input.
        /// </summary>
        private bool RenameFile(string oldFilename, string newFilename, string timestamp)
        {
            bool retVal = true;
            string retError = "Success";
            string currentFilename = Path.GetFileName(oldFilename);
            string rootPath = Path.GetDirectoryName(oldFilename);
            string fullPath = null;
            FileInfo fi = new FileInfo(oldFilename);

            // Example: "Archive\run_%TIMESTAMP%.txt" for an old file in C:\Logs becomes
            // C:\Logs\Archive\run_<stamp>.txt, where <stamp> is the log's creation stamp.
            newFilename = Regex.Replace(newFilename, "%Timestamp%", timestamp, RegexOptions.IgnoreCase);
            newFilename = Environment.ExpandEnvironmentVariables(newFilename);

            if (!Path.IsPathRooted(newFilename))
            {
                newFilename = Path.Combine(rootPath, newFilename);
            }

            string dirName = null;

            try
            {
                dirName = Path.GetDirectoryName(newFilename);
                if (dirName == null) // dirName could be null if the last characters are \
                {
                    dirName = newFilename;
                }
            }
            catch (Exception ex)
            {
                retError = "Error creating directory for " + newFilename + ". Error: " + ex.Message;
                retVal = false;
            }

            // If the directory part could not be worked out, the move and both notes are skipped
            // and the false set above is returned.
            if (!string.IsNullOrEmpty(dirName))
            {
                DirectoryInfo dirInfo = null;
                try
                {
                    dirInfo = new DirectoryInfo(dirName);
                }
                catch (Exception ex)
                {
                    retError = "Error in directory for " + newFilename + ". Error: " + ex.Message;
                    retVal = false;
                }
                if (dirInfo != null)
                {
                    if (!dirInfo.Exists)
                    {
                        try
                        {
                            dirInfo.Create();
                            dirInfo.Refresh();
                        }
                        catch (Exception ex)
                        {
                            retError = "Error creating directory for " + newFilename + ". Error: " + ex.Message;
                        }
                    }
                    if (dirInfo.Exists)
                    {
                        // A trailing backslash means "move into this folder and keep the name":
                        // "Archive\" gives C:\Logs\Archive\ClientLog.txt.
                        if (newFilename.EndsWith("\\"))
                        {
                            fullPath = Path.Combine(dirInfo.FullName, currentFilename);
                        }
                        else
                        {
                            fullPath = newFilename;
                        }
                    }
                    else
                    {
                        retVal = false;
                    }

                    try
                    {
                        if (fullPath != null)
                        {
                            // File.Move throws if the target already exists; the catch below then
                            // records the error and the old file stays in place.
                            File.Move(oldFilename, fullPath);
                        }
                        else
                        {
                            retError = "Could not rename file to " + newFilename;
                            retVal = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        retError = "Could not rename file to " + fullPath + ". Error: " + ex.Message;
                        retVal = false;
                    }
                }

                if (!retVal)
                {
                    if (File.Exists(oldFilename))
                    {
                        using (StreamWriter sw = new StreamWriter(oldFilename, true))
                        {
                            sw.WriteLine("Error renaming/moving file: " + retError);
                            sw.Flush();
                        }
                    }
                }
                else if (File.Exists(fullPath))
                {
                    using (StreamWriter sw = new StreamWriter(fullPath, true))
                    {
                        sw.WriteLine(string.Format("Successfully renamed {0} to {1}", oldFilename, fullPath));
                        sw.Flush();
                    }
                }
            }
            return retVal;
        }      
    }
}
