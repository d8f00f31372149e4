using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using BackgroundCopyManager;
using Privatia.BELLALIN.ClientServices.Common;
using BELLALIN.Interfaces.Logging;
using Logger = BELLALIN.Frameworks.Logging.Logger;

namespace Privatia.BELLALIN.ClientUploadsService
{
    /// <summary>
    /// The client data uploader restores the saved upload service configuration, connects the service to the
    /// TouchPoint connector and on every upload timer tick queues the finished screen recordings of the
    /// registered recording folders for upload through BITS, then completes the uploads that BITS has transferred.
    /// </summary>
    public class ClientDataUploader
    {
        private const string FailedUploadExtension = ".crj";

        private UploadServiceConnectorClient connectorClient = new UploadServiceConnectorClient();
        private Timer uploadTimer;

        /// <summary>
        /// Starts the uploader; the running upload timer keeps the instance alive.
        /// </summary>
        public ClientDataUploader()
        {
            ReadUploadServiceConfiguration();
            connectorClient.Open("");

            uploadTimer = new Timer(UploadServiceConstants.UPLOADTIMER_INTERVAL);
            uploadTimer.AutoReset = false;
            uploadTimer.Elapsed += OnUploadTimerElapsed;
            uploadTimer.Start();
        }

        /// <summary>
        /// Reads the configuration and the recording folders that the connector client saved before the last stop.
        /// </summary>
        private void ReadUploadServiceConfiguration()
        {
            try
            {
                var uploadServiceConfModel = FileHelper<UploadServiceConfigModel>.ReadJsonFile(UploadServiceConstants.UploadServiceConfigFilePath);
                UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory = uploadServiceConfModel.ScreenrecordingVirtualDir;

                using (var process = Process.GetCurrentProcess())
                {
                    ProcessConfigurationHelper.SetProcessPriority(process, uploadServiceConfModel.UploadServiceProcessPriority);
                    if (uploadServiceConfModel.UploadServiceProcessAffinity != 0)
                    {
                        process.ProcessorAffinity = new IntPtr(uploadServiceConfModel.UploadServiceProcessAffinity);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Upload service configuration not restored: " + ex.Message);
            }

            try
            {
                foreach (var userRecordingPath in FileHelper<IEnumerable<UserRecordingPath>>.ReadJsonFile(UploadServiceConstants.UserRecordingsFoldersConfigFilePath))
                {
                    UploadFileHelper.GetInstance().AddScreenRecordingTempDir(userRecordingPath.Path);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Screen recording folders not restored: " + ex.Message);
            }
        }

        private void OnUploadTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                UploadScreenRecordings();
                CompleteUploadJobs();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel0, "Uploading screen recordings failed: " + ex.ToString());
            }
            finally
            {
                uploadTimer.Start();
            }
        }

        /// <summary>
        /// Moves the recordings lying at the top of each recording folder into its uploading folder and queues them
        /// for upload to the screen recording virtual directory; recordings whose queueing failed (".crj") are queued again.
        /// </summary>
        private void UploadScreenRecordings()
        {
            string virtualDir = UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory;
            if (String.IsNullOrEmpty(virtualDir))
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "Screen recording virtual directory not set, no recordings uploaded");
                return;
            }

            int queued = 0;
            int failed = 0;
            foreach (string recordingsDir in UploadFileHelper.GetInstance().ScreenRecordingTempDir.ToList())
            {
                if (!Directory.Exists(recordingsDir))
                {
                    continue;
                }
                string uploadingDir = Path.Combine(recordingsDir, Constants.logsCurrentlyUploadFolderName);
                Directory.CreateDirectory(uploadingDir);

                foreach (string file in Directory.GetFiles(recordingsDir).Concat(Directory.GetFiles(uploadingDir, "*" + FailedUploadExtension)))
                {
                    string fileName = Path.GetFileName(file);
                    string uploadFile = Path.Combine(uploadingDir, fileName.EndsWith(FailedUploadExtension) ? Path.GetFileNameWithoutExtension(fileName) : fileName);
                    try
                    {
                        File.Move(file, uploadFile);
                        UploadFileHelper.GetInstance().CreateUploadJob(uploadFile, virtualDir);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Failed to queue " + file + " for upload: " + ex.Message);
                        failed++;
                        continue;
                    }

                    // A recording that could not be queued has been renamed with the ".crj" suffix.
                    if (File.Exists(uploadFile))
                    {
                        queued++;
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "Queued " + uploadFile + " for upload to " + virtualDir);
                    }
                    else
                    {
                        failed++;
                    }
                }
            }

            if (queued + failed > 0)
            {
                connectorClient.UpdateUploadServiceStatus(String.Format("{0} screen recordings queued for upload, {1} failed", queued, failed));
            }
        }

        /// <summary>
        /// Completes the BITS jobs of the recordings in the uploading folders (each job is named after its file): a
        /// transferred upload is committed and its file deleted, a job in error is cancelled and its file renamed with
        /// the ".crj" suffix, so that a later tick queues it again. Jobs still transferring are left alone.
        /// </summary>
        private void CompleteUploadJobs()
        {
            List<string> uploadingDirs = UploadFileHelper.GetInstance().ScreenRecordingTempDir
                .Select(dir => Path.Combine(dir, Constants.logsCurrentlyUploadFolderName)).ToList();
            IEnumBackgroundCopyJobs jobs;
            new BackgroundCopyManagerClass().EnumJobs(0, out jobs);
            IBackgroundCopyJob job;
            uint fetched;
            for (jobs.Next(1, out job, out fetched); fetched == 1; jobs.Next(1, out job, out fetched))
            {
                string fileName;
                BG_JOB_STATE state;
                job.GetDisplayName(out fileName);
                job.GetState(out state);
                string file = uploadingDirs.Select(dir => Path.Combine(dir, fileName)).FirstOrDefault(File.Exists);
                if (file == null)
                {
                    continue;
                }
                if (state == BG_JOB_STATE.BG_JOB_STATE_TRANSFERRED)
                {
                    job.Complete();
                    File.Delete(file);
                    Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "Uploaded " + file);
                }
                else if (state == BG_JOB_STATE.BG_JOB_STATE_ERROR)
                {
                    job.Cancel();
                    File.Move(file, file + FailedUploadExtension);
                    Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Upload of " + file + " failed, queued again on a later tick");
                }
            }
        }
    }
}
