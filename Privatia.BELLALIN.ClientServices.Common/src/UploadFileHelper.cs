/*
 * Process-wide singleton that records temporary directories for screen recordings and log files,
 * and queues single-file uploads through the Windows BITS COM API. Directories are added only if
 * not already present. A path is matched to the first recorded screen-recording directory that it
 * contains. Each upload creates its own BITS manager and job, resumes the job and releases both
 * COM objects. If a step throws, the local file is renamed with a ".crj" suffix.
 */
using System.Runtime.InteropServices;
using BackgroundCopyManager;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privatia.BELLALIN.ClientServices.Common
{
    public class UploadFileHelper
    {
        UploadFileHelper()
        {
            ScreenRecordingVirtualDirectory  = string.Empty;
            ReportProblemVirtualDirectory    = string.Empty;
        }

        public static UploadFileHelper GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Created once by the static initializer; the private constructor sets both
        /// virtual-directory names to empty.
        /// </summary>
        private static UploadFileHelper mInstance = new UploadFileHelper();


        public List<string> ScreenRecordingTempDir
        {
            get { return mScreenRecordingTempDir; }
            set { mScreenRecordingTempDir = value; }
        }
        public List<string> LogFilesTempDir
        {
            get { return mLogFilesTempDir; }
            set { mLogFilesTempDir = value; }
        }
        public string ScreenRecordingVirtualDirectory
        {
            get;
            set;
        }

        public string ReportProblemVirtualDirectory
        {
            get;
            set;
        }

       /// <summary>
       /// The list setters replace these lists, and the Add methods then append to the replacement.
       /// </summary>
       private List<string> mScreenRecordingTempDir = new List<string>();
       private List<string> mLogFilesTempDir        = new List<string>();

       public string GetUserRecordingsTempDirPath(string pathToCompare)
       {
           // This is a substring test, not a prefix test. It returns the first directory occurring
           // anywhere in the path, or null when none does.
           return ScreenRecordingTempDir.FirstOrDefault(dir => pathToCompare.Contains(dir));
       }

       public void CreateUploadJob(string filePath, string virtDir)
       {
           IBackgroundCopyManager bitsManager = null;
           IBackgroundCopyJob job = null;
           try
           {
               bitsManager = new BackgroundCopyManagerClass();
               GUID guidJob;

               string fileName = Path.GetFileName(filePath);
               bitsManager.CreateJob(fileName, BG_JOB_TYPE.BG_JOB_TYPE_UPLOAD, out guidJob, out job);
               // The remote name is the virtual directory, "/" and the file name; for example,
               // "uploads" with C:\x\log.zip gives "uploads/log.zip".
               job.AddFile(string.Format("{0}/{1}", virtDir, fileName), filePath);
               // BITS reads this timeout in seconds.
               job.SetNoProgressTimeout(240);
               // BITS creates jobs suspended; Resume starts the transfer, which goes on after this
               // method returns.
               job.Resume();
           }
           catch (Exception)
           {
               // If the rename throws, that exception leaves the method once the finally block has
               // run.
               File.Move(filePath, filePath + ".crj");
           }
           finally
           {
               // Only these COM references are released; the queued job stays with BITS.
               if (job != null && Marshal.IsComObject(job))
               {
                    Marshal.FinalReleaseComObject(job);
               }
               if (bitsManager != null && Marshal.IsComObject(bitsManager))
               {
                    Marshal.FinalReleaseComObject(bitsManager);
               }
           }
       }

       public void     AddScreenRecordingTempDir(string screenRecordingTempDir)
       {
           if (!mScreenRecordingTempDir.Contains(screenRecordingTempDir))
           {
               mScreenRecordingTempDir.Add(screenRecordingTempDir);
           }
       }

       public void     AddLogFilesTempDir(string logFilesTempDir)
       {
           if (!mLogFilesTempDir.Contains(logFilesTempDir))
           {
               mLogFilesTempDir.Add(logFilesTempDir);
           }
       }
    }
}
