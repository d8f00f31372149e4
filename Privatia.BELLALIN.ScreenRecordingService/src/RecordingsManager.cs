using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientServices.Common;
using Privatia.BELLALIN.ConnectorAPI.App;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// The running recorders. A recorder ends when its last call is stopped: its video file and the
    /// description of its calls then move from TempRecDir to RecDir (to FailedRecDir when ffmpeg did
    /// not complete the file, to CanceledRecDir when the service stops them all).
    /// </summary>
    public class RecordingsManager
    {
        public List<FFmpegRecorder> RecordersList { get; } = new List<FFmpegRecorder>();

        public bool IsRecordingInitiated()
        {
            return Snapshot().Count > 0;
        }

        public bool IsExistValidRecorderForThisCall(out FFmpegRecorder recorder)
        {
            recorder = Snapshot().FirstOrDefault(item => item._isRunning && !item._isStopping && !item._process.HasExited);
            return recorder != null;
        }

        public void UpdateRecorderInRecordersList(FFmpegRecorder recorder)
        {
            lock (RecordersList)
            {
                int index = RecordersList.FindIndex(item => item._processId == recorder._processId);
                if (index >= 0)
                {
                    RecordersList[index] = recorder;
                }
            }
        }

        /// <summary>
        /// Waits up to 10 s for ffmpeg to start and open its output file; false when it ended or did not.
        /// </summary>
        public bool WaitUntilFfmpegProcessIsRunning(FFmpegRecorder recorder)
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < deadline)
            {
                if (recorder._process != null)
                {
                    if (recorder._process.HasExited)
                    {
                        Logger.Instance.WriteLine(DebugLevelType.Error, $"RecordingsManager: ffmpeg process {recorder._processId} ended with code {recorder._process.ExitCode}");
                        File.Delete(recorder._fileName);
                        return false;
                    }
                    if (File.Exists(recorder._fileName))
                    {
                        return true;
                    }
                }
                Thread.Sleep(100);
            }
            return false;
        }

        public List<CallRecordingStatus> StopRecording(long terminatedTime, string[] callsIds)
        {
            List<CallRecordingStatus> stopped = new List<CallRecordingStatus>();
            foreach (var recorder in Snapshot())
            {
                bool finished;
                lock (recorder)
                {
                    int count = recorder._recordingCallsOnProgressList.Count;
                    foreach (var callId in callsIds)
                    {
                        RecordingCallInfo info;
                        if (recorder._recordingCallsOnProgressList.TryGetValue(callId, out info))
                        {
                            recorder._recordingCallsOnProgressList.Remove(callId);
                            info.TerminatedTime = terminatedTime;
                            recorder._recordingCallsEndList.Add(info);
                            stopped.Add(new CallRecordingStatus() { CallId = callId, IsRecording = false });
                        }
                    }
                    finished = count > 0 && recorder._recordingCallsOnProgressList.Count == 0;
                    recorder._isStopping |= finished;
                }
                if (finished)
                {
                    FinishRecorder(recorder, Defaults.RecDir);
                }
            }
            return stopped;
        }

        public bool IsRecording()
        {
            return Snapshot().Any(recorder => recorder._recordingCallsOnProgressList.Count > 0);
        }

        public void StopAllRecordings()
        {
            foreach (var recorder in Snapshot())
            {
                lock (recorder)
                {
                    foreach (var info in recorder._recordingCallsOnProgressList.Values)
                    {
                        recorder._recordingCallsEndList.Add(info);
                    }
                    recorder._recordingCallsOnProgressList.Clear();
                    recorder._isStopping = true;
                }
                FinishRecorder(recorder, Defaults.CanceledRecDir);
            }
        }

        private void FinishRecorder(FFmpegRecorder recorder, string targetDir)
        {
            lock (RecordersList)
            {
                RecordersList.Remove(recorder);
            }
            if (!recorder.StopScreenCapture())
            {
                targetDir = Defaults.FailedRecDir;
            }
            FileHelper<List<RecordingCallInfo>>.WriteToJsonFile(recorder._descFileName, recorder._recordingCallsEndList);
            foreach (var file in new[] { recorder._fileName, recorder._descFileName })
            {
                if (File.Exists(file))
                {
                    string target = Path.Combine(targetDir, Path.GetFileName(file));
                    if (File.Exists(target))
                    {
                        File.Delete(target);
                    }
                    File.Move(file, target);
                }
            }
            Logger.Instance.WriteLine(DebugLevelType.Informational, $"RecordingsManager: recording {recorder._fileName} of calls {string.Join(", ", recorder._recordingCallsEndList.Select(item => item.CallIDAsString))} moved to {targetDir}");
        }

        private List<FFmpegRecorder> Snapshot()
        {
            lock (RecordersList)
            {
                return RecordersList.ToList();
            }
        }
    }
}
