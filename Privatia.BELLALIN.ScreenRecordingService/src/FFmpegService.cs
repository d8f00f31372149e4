/*
 * Records the screen during calls by driving ffmpeg capture processes held in one static
 * RecordingsManager, which every instance of this service shares. StartRecording first stops any
 * recording for the requested call ids and turns each request into a RecordingCallInfo. It then
 * appends each call to a recorder that is already running and valid, or gathers it for a new
 * FFmpegRecorder. That recorder starts on a background task and is registered only once the
 * manager reports its process running. Status, stop and exit requests go to the manager, and exit
 * also unhooks the keep-alive callback and sets the stop event.
 */
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using BELLALIN.IPC;
using BELLALIN.Types;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.KeepAliveManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// One object serves all clients and calls may run on several threads at once, so the shared
    /// manager and its recorders can be reached by concurrent requests.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                        ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class FFmpegService : ScreenRecordingService
    {
        /// <summary>
        /// Static, so every FFmpegService in the process sees the same recorders and the same
        /// per-call lists.
        /// </summary>
        static RecordingsManager _recordingsManager = new RecordingsManager();
        /// <summary>
        /// The same id must be used to find the keep-alive manager in ExitScreenRecordingService so
        /// the handler added in the constructor can be removed.
        /// </summary>
        private string _windowId;
        public FFmpegService(ManualResetEvent waitForStopApplicationEvent, string windowId)
            : base(waitForStopApplicationEvent)
        {
            this._windowId = windowId;
            // These settings are read inside StartRecordingForCalls each time a new recorder
            // launches, so a change affects only recorders started afterwards.
            FPSKey = Defaults.FPS;
            ImageQualityRatioKey = Defaults.ImageQualityRatio;
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(windowId).KeepAliveLogger = Logger.Instance;
            // When this window's keep-alive manager raises CloseApplications, every recording is
            // stopped and the stop event is set.
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(windowId).CloseApplications += ExitScreenRecordingService;
        }

        /// <summary>
        /// Builds a new snapshot on each read, recorder by recorder. Every in-progress entry
        /// reports IsRecording true and every ended entry reports false, so a call id present in
        /// both lists appears twice.
        /// </summary>
        public override List<CallRecordingStatus> CallsRecordingStatus
        {
            get
            {
                List<CallRecordingStatus> callsRecordingStatus = new List<CallRecordingStatus>();
                foreach (var recorder in _recordingsManager.RecordersList)
                {

                    foreach (var onProgress in recorder._recordingCallsOnProgressList.Values)
                    {
                        callsRecordingStatus.Add(new CallRecordingStatus()
                        {
                            CallId = onProgress.CallId.ToString(),
                            IsRecording = true
                        });
                    }
                    foreach (var ended in recorder._recordingCallsEndList)
                    {
                        callsRecordingStatus.Add(new CallRecordingStatus()
                        {
                            CallId = ended.CallId.ToString(),
                            IsRecording = false
                        });
                    }
                }
                return callsRecordingStatus;
            }
        }

        /// <summary>
        /// Returns only the calls whose recording really started. For example, with three calls
        /// where the first joins a running recorder and the other two need a new one that fails to
        /// start, only the first call is returned.
        /// </summary>
        public override List<CallRecordingStatus> StartRecording(CallRecordingParams[] callRecordings)
        {
            //generate ffmpegWrapper with wrapper class string file name and call identification , call id for each call
            List<CallRecordingStatus> listOfstartedRecordingCallsIds = new List<CallRecordingStatus>();
            WriteToLog(DebugLevelType.Informational, "If there are calls that are already currently recorded, their recordings will be stopped");

            var currentCallsIds = callRecordings.Select(item => item.CallId).ToArray();
            // Ends any current recording of the same call ids first, so a repeated request starts
            // a fresh segment instead of overlapping one. A terminatedTime of 0 is passed to the
            // manager as is.
            StopRecording(0, currentCallsIds);

            List<RecordingCallInfo> notValidRecorderList = new List<RecordingCallInfo>();
            WriteToLog(DebugLevelType.Informational, "FFmpegService: StartRecording for calls: " + string.Join(", ", currentCallsIds));
            foreach (var callRecording in callRecordings)
            {
                RecordingCallInfo recordingMessage = CreateRecordingMessage(callRecording.CallId, callRecording.CallIdHex, callRecording.CompatibleCallId, callRecording.ArrivalTime,
                    callRecording.CallerAni,
                    callRecording.CallerDnis,
                    callRecording.CallerName,
                    callRecording.CallSetName,
                    callRecording.CallSetId,
                    callRecording.TenantId,
                    callRecording.TenantName,
                    callRecording.AgentLoginName,
                    callRecording.AgentGlobalId,
                    callRecording.AgentFName,
                    callRecording.AgentLName,
                    callRecording.GroupId,
                    callRecording.CallDir,
                    callRecording.PhoneNumber,
                    callRecording.IsTransfer,
                    callRecording.LogData,
                    callRecording.CallerMessage,
                    callRecording.IsAgentToAgent,
                    callRecording.IsCallBack,
                    callRecording.IsPredictive,
                    callRecording.IsPreview,
                    callRecording.MediaType,
                    callRecording.FileName,
                    callRecording.ClientTimeOffsetFromServer,
                    callRecording.Skills
                    );
                WriteToLog(DebugLevelType.Informational, $"  Starting recording for CallIdAsString: {recordingMessage.CallIDAsString}, Actual Call ID: {recordingMessage.ActualCallId}, CallId: {recordingMessage.CallId}");
                // The manager fills this out value; it is used only when both checks pass. The
                // check runs for each call, and new recorders are created only after the loop.
                FFmpegRecorder validRecorder;
                //if there is already an ffmpeg process that writes to a recording file - append a new call to the end recording timeline
                if (_recordingsManager.IsRecordingInitiated() && _recordingsManager.IsExistValidRecorderForThisCall(out validRecorder))
                {
                    // If adding the segment fails, the call is left out of the result and is not
                    // sent down the new-recorder path.
                    if (AddRecordingToExistingRecorder(recordingMessage, validRecorder))
                    {
                        listOfstartedRecordingCallsIds.Add(new CallRecordingStatus() { CallId = recordingMessage.CallIDAsString, IsRecording = true });
                    }
                }
                else //build new list of calls that will get new ffmpeg recording process
                {
                    // All calls without a usable recorder are collected so they share one new
                    // ffmpeg process rather than one process each.
                    notValidRecorderList.Add(recordingMessage);
                }
            }

            //if there are calls that we want to record and we need to create a new recording process then create new ffmpeg wrapper and start the processes
            if (notValidRecorderList.Count > 0)
            {
                // A null result means the new process failed to start. Calls already added to
                // existing recorders are still returned.
                var started = StartRecordingForCalls(notValidRecorderList);
                if (started != null)
                {
                    listOfstartedRecordingCallsIds = listOfstartedRecordingCallsIds.Concat(started).ToList();
                }
            }
            return listOfstartedRecordingCallsIds;
        }

        /// <summary>
        /// Sets the call's image offset from the recorder's session interval start so the segment
        /// is placed on that recorder's timeline. It then adds the segment and writes the recorder
        /// back to the manager, and that write happens whether or not the add succeeded.
        /// </summary>
        private bool AddRecordingToExistingRecorder(RecordingCallInfo recordingMessage, FFmpegRecorder ffmpegRecorder)
        {
            Logger.Instance.WriteLine(DebugLevelType.Informational,
                $"FFmpegService: A valid ffmpeg process is already running, adding call with callId:{recordingMessage.CallIDAsString} to recording process id: {ffmpegRecorder._processId}, File name: {ffmpegRecorder._descFileName}");

            recordingMessage.SetImageOffset(ffmpegRecorder._sessionIntervalStart);

            bool isAdded = ffmpegRecorder.AddNewSegmentToOnProgressList(recordingMessage.CallIDAsString, recordingMessage);
            _recordingsManager.UpdateRecorderInRecordersList(ffmpegRecorder);
            return isAdded;
        }

        /// <summary>
        /// Starts one ffmpeg capture for all the given calls, written to the first call's file
        /// name. The capture starts on a separate task while this thread waits for the manager.
        /// Only a process reported as running gets its calls and joins RecordersList. Every
        /// exception, including an empty list failing at index 0, is logged and yields null.
        /// </summary>
        private List<CallRecordingStatus> StartRecordingForCalls(List<RecordingCallInfo> callsInfo)
        {
            bool success;

            FFmpegRecorder curFfmpegRecorder;
            List<CallRecordingStatus> listOfstartedRecordingCallsIds = new List<CallRecordingStatus>();
            try
            {
                //we assume all calls has the same file name - as they call from the same worker. 
                string targetFileName = callsInfo[0].FileName;
                Logger.Instance.WriteLine(DebugLevelType.Informational,
                    $"FFmpegService: A new ffmpeg recording process is required. First recorded call for that process - callId:{callsInfo[0].CallIDAsString}, fileName:{targetFileName}");

                curFfmpegRecorder = new FFmpegRecorder();
                // File names are set on this thread before the capture task starts.
                curFfmpegRecorder.InitiateFilesNames(targetFileName);

                // Recording parameters are applied inside the task just before capture. On the
                // success path the task is never awaited.
                var task = new Task(() =>
                    {
                        curFfmpegRecorder.SetRecordingParams(FPSKey, ImageQualityRatioKey);
                        curFfmpegRecorder.StartScreenCapture();
                    });
                task.Start();

                // Blocks until the manager reports the process running or its wait gives up. False
                // leads to the cleanup branch.
                success = _recordingsManager.WaitUntilFfmpegProcessIsRunning(curFfmpegRecorder);

                if (success)
                {
                    // Flagged running before any call is attached and before the recorder becomes
                    // visible in RecordersList.
                    curFfmpegRecorder._isRunning = true;

                    foreach (var callRecordingInfo in callsInfo)
                    {
                        if (curFfmpegRecorder.AddNewSegmentToOnProgressList(callRecordingInfo.CallIDAsString, callRecordingInfo))
                        {
                            listOfstartedRecordingCallsIds.Add(new CallRecordingStatus() { CallId = callRecordingInfo.CallIDAsString, IsRecording = true });
                        }
                    }

                    // Added last, so anything searching RecordersList finds this recorder only
                    // once it is running with its calls attached.
                    _recordingsManager.RecordersList.Add(curFfmpegRecorder);
                    Logger.Instance.WriteLine(DebugLevelType.Informational, "FFmpegService: adding ffmpegWrapper to _recordingsManager");
                }
                else
                {
                    // A capture that comes up after the wait is stopped, as no list holds its recorder.
                    task.Wait();
                    // task.Wait above ensures StartScreenCapture has returned before _process is
                    // read. If the task threw, Wait rethrows its error inside an
                    // AggregateException, and the catch below logs it like a timeout.
                    if (!curFfmpegRecorder._process.HasExited)
                    {
                        curFfmpegRecorder.StopScreenCapture();
                    }
                    // Thrown only to reach the shared catch, which logs the failure and returns
                    // null.
                    throw new Exception("ffmpeg process could not be started for unknown reason or excceded the time period of waiting timeout");
                }

            }
            catch (Exception e)
            {

                // StartRecording treats the null returned here as no new calls started.
                WriteToLog(DebugLevelType.Emergency,
                    $"FFmpegService: StartRecording: Encountered a problem on starting a recording. Details: {e}");
                return null;
            }

            return listOfstartedRecordingCallsIds;

        }

        /// <summary>
        /// Hands the whole stop to the manager and returns its result unchanged.
        /// </summary>
        public override List<CallRecordingStatus> StopRecording(long terminatedTime, string[] callsIds)
        {
            Logger.Instance.WriteLine(DebugLevelType.Informational, $"FFmpegService: StopRecording for calls: {string.Join(", ", callsIds)}, terminatedTime:{terminatedTime}");
            return _recordingsManager.StopRecording(terminatedTime, callsIds);
        }

        public override bool IsRecording()
        {
            return _recordingsManager.IsRecording();
        }

        /// <summary>
        /// Removes the keep-alive handler first so a later CloseApplications does not run this
        /// again. The stop event is set only after StopAllRecordings returns.
        /// </summary>
        public override void ExitScreenRecordingService()
        {
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(_windowId).CloseApplications -= ExitScreenRecordingService;
            WriteToLog(DebugLevelType.Informational, "Waiting for any current recording job to finish");
            _recordingsManager.StopAllRecordings();

            if (WaitForStopApplicationEvent != null)
            {
                WaitForStopApplicationEvent.Set();
            }
        }

        /// <summary>
        /// Chooses the call type by precedence: agent-to-agent, then callback, predictive, preview,
        /// then an exact, case-sensitive callDir of "OutDial" or "Incoming". Anything else stays
        /// Internal. For example, isCallBack and isPredictive both true give CallBackCall, and
        /// "outdial" stays Internal.
        /// </summary>
        public RecordingCallInfo CreateRecordingMessage(string callId,
            string callIdHex,
            string compatibleCallId,
            string arrivalTime,
            string callerAni,
            string callerDnis,
            string callerName,
            string callSetName,
            string callSetId,
            string tenantId,
            string tenantName,
            string agentLoginName,
            string agentGlobalId,
            string agentFName,
            string agentLName,
            string groupId,
            string callDir,
            string phoneNumber,
            bool isTransfer,
            string logData,
            string callerMessage,
            bool isAgentToAgent,
            bool isCallBack,
            bool isPredictive,
            bool isPreview,
            string mediaType,
            string fileName,
            int clientTimeOffset,
            string skills
            )
        {
            CallDirectionTypes callType = CallDirectionTypes.Internal;

            if (isAgentToAgent)
            {
                callType = CallDirectionTypes.Internal;
            }
            else if (isCallBack)
            {
                callType = CallDirectionTypes.CallBackCall;
            }
            else if (isPredictive)
            {
                callType = CallDirectionTypes.PredictiveCall;
            }
            else if (isPreview)
            {
                callType = CallDirectionTypes.PreviewCall;
            }
            else if (callDir == "OutDial")
            {
                callType = CallDirectionTypes.OutDial;
            }
            else if (callDir == "Incoming")
            {
                callType = CallDirectionTypes.InDial;
            }

            var callMediaType = MediaStreamTypes.VoIP;
            // Matched after ToUpper, so "email" maps to E_Mail and unknown text falls back to
            // VoIP. A null mediaType throws here.
            switch (mediaType.ToUpper())
            {
                case "CHAT":
                    callMediaType = MediaStreamTypes.Chat;
                    break;

                case "EMAIL":
                    callMediaType = MediaStreamTypes.E_Mail;
                    break;

                case "VOIP":
                    callMediaType = MediaStreamTypes.VoIP;
                    break;

                case "CALLBACK":
                    callMediaType = MediaStreamTypes.CallBack;
                    break;

                case "VOICEMAIL":
                    callMediaType = MediaStreamTypes.VoiceMail;
                    break;

                default:
                    callMediaType = MediaStreamTypes.VoIP;
                    break;
            }
            // The message is stamped with the current time converted to UTC.
            DateTime nowUTC = DateTime.Now.ToUniversalTime();
            RecordingCallInfo recordingMessage = new RecordingCallInfo(callId,
              tenantId,
              callerName,
              callerMessage,
              callerDnis,
              callerAni,
              agentLoginName,
              groupId,
              callSetName,
              nowUTC,
              callIdHex,
              compatibleCallId,
              isTransfer,
              logData,
              tenantName,
              callMediaType,
              callType,
              fileName,
              clientTimeOffset,
              skills);

            // Parses compatibleCallId when it is non-empty, otherwise callId, as an unsigned
            // 64-bit number used only in the log line below. Non-numeric text throws
            // FormatException, which nothing here catches, so it reaches StartRecording's caller.
            ulong iCallId = string.IsNullOrEmpty(compatibleCallId) ? Convert.ToUInt64(callId) : Convert.ToUInt64(compatibleCallId);

            WriteToLog(DebugLevelType.Informational, $"IPC PopulateMessage recordedCallId = {recordingMessage.CallIDAsString}, callInfoCallId = {iCallId}, callMediaType = {callMediaType.ToString()}");
            return recordingMessage;
        }
    }
}
