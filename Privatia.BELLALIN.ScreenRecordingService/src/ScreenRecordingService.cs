using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

using Privatia.BELLALIN.ConnectorAPI.App;

using BELLALIN.IPC;
using BELLALIN.IPC.Fields;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types;

using Frameworks = BELLALIN.Frameworks.Logging;
using Privatia.BELLALIN.ClientServices.Common;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Represents a screen recording service contract and some of it's basic implementations.
    /// </summary>
    [ServiceContract]
    public abstract class ScreenRecordingService
    {
        #region public data members

        public const string NoCall = "";

        /// <summary>
        /// Holds mappings losslessly translatable between subsystems. 
        /// </summary>
        public ParameterMappings paramMaps;

        public Timer timer;

        #endregion //public data members

        #region protected data members

        /// <summary>
        /// Measured in number of frames.
        /// </summary>
        public int keyFrameInt;

        public global::BELLALIN.IPC.FieldsContainerMessage message; // IPC message to be sent to recorded agent.
        #endregion //protected data members

        #region Contract operations

        public abstract List<CallRecordingStatus> CallsRecordingStatus { get; }

        /// <summary>
        /// Start screen recording a call.
        /// </summary>
        /// <param name="callRecordings">
        /// Parameters of the calls to record.
        /// </param>
        public abstract List<CallRecordingStatus> StartRecording(CallRecordingParams[] callRecordings);

        /// <summary>
        /// Gracefully stops screen recording of currently recording call.
        /// </summary>
        /// <param name="terminatedTime">
        /// Time when the call ended, represented as millisecond-precision UTC integer.
        /// </param>
        /// <param name="callsIds">
        /// Ids of the recorded calls.
        /// </param>
        [OperationContract]
        public abstract List<CallRecordingStatus> StopRecording(long terminatedTime, string[] callsIds);

        /// <summary>
        /// Returns a boolean value indicating whether or not this service is currently recording.
        /// </summary>
        /// <returns>
        /// A value of "true" is returned to the caller if this service is currently recording, and
        /// a value of "false" is otherwise returned.
        /// </returns>
        [OperationContract]
        [WebGet(UriTemplate = "/IsRecording", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public abstract bool IsRecording();

        /// <summary>
        /// Gracefully exits executing process.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/StopScreenRecordingService", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public abstract void ExitScreenRecordingService();

        #endregion //Contract operations

        /// <summary>
        /// "StopApplicationEvent" wait event handle.
        /// </summary>
        public ManualResetEvent WaitForStopApplicationEvent { get; set; }

        /// <summary>
        /// Guid of the call presently being recorded.
        /// </summary>
        public string CurrentlyRecordedCall { get; set; }

        public bool IsAvailable { get; set; }

        /// <summary>
        /// Number of processors available to the recording service.
        /// </summary>
        public int ProccesorsAvailable { get; set; }

        public int FPSKey { get; set; }
        
        public int ImageQualityRatioKey { get; set; }

        public int KeyFrameInterval
        {
            get
            {
                return this.keyFrameInt;
            }
            set
            {
                // Accepts Constants.MinKFI to MaxKFI inclusive; any other value throws and leaves
                // the previous interval unchanged.
                if (value >= Constants.MinKFI && value <= Constants.MaxKFI)
                {
                    this.keyFrameInt = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The value is in milliseconds: 3 h x 3,600,000 ms = 10,800,000.
        /// </summary>
        public int maxCallLength = 10800000; // Maximum length of any call to be recorded: three-hours

        #region Screen recording service initialization

        /// <summary>
        /// Screen recording service constructor.
        /// </summary>
        protected ScreenRecordingService(ManualResetEvent waitForStopApplicationEvent)
        {
            this.paramMaps = new ParameterMappings();
            this.WaitForStopApplicationEvent = waitForStopApplicationEvent;
            // Each folder is created only if absent, so constructing a second service instance
            // finds them already there and does nothing.
            if (!Directory.Exists(Defaults.RecDir))
            {
                Directory.CreateDirectory(Defaults.RecDir);
            }

            // TempRecDir must exist before TempConvertDir, which lives inside it; CreateDirectory
            // would also build missing parents, but this order keeps the checks matching the
            // nesting.
            if (!Directory.Exists(Defaults.TempRecDir))
            {
                Directory.CreateDirectory(Defaults.TempRecDir);
            }

            if(!Directory.Exists(Defaults.TempConvertDir))
            {
                Directory.CreateDirectory(Defaults.TempConvertDir);
            }

            if (!Directory.Exists(Defaults.FailedRecDir))
            {
                Directory.CreateDirectory(Defaults.FailedRecDir);
            }

            if (!Directory.Exists(Defaults.CanceledRecDir))
            {
                Directory.CreateDirectory(Defaults.CanceledRecDir);
            }
            
            // Registers the recordings folder with the shared upload helper; this runs after the
            // folders exist so the helper is handed a path that is already there.
            UploadFileHelper.GetInstance().AddScreenRecordingTempDir(Defaults.RecDir);

            this.ProccesorsAvailable = Environment.ProcessorCount;
            this.WriteToLog(DebugLevelType.Med7, "RecDir: " + Defaults.RecDir);
            // Version may be null, so the null-conditional call yields an empty suffix instead of
            // throwing.
            this.WriteToLog(DebugLevelType.Med7, "Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString());
        }
        #endregion //Screen recording service intialization

        #region Miscellaneous screen recording service methods

        /// <summary>
        /// Interface to the logging mechanism. Wrapper for the BELLALIN logger instance's
        /// WriteLine method. 
        /// </summary>
        /// <param name="level">
        /// The .NET Connector defined logging level with which to log "logMessage".
        /// </param>
        /// <param name="logMessage">
        /// The "message" to output to the agent log window, if any.
        /// </param>
        public void WriteToLog(DebugLevelType level, string logMessage)
        {
            Frameworks.Logger.Instance.WriteLine(level, logMessage); // Write log message to BELLALIN logger.
        }

        /// <summary>
        /// Populates a fields container message.
        /// </summary>
        /// <param name="callId">
        /// Wcf Call ID.
        /// </param>
        /// <param name="phoneNumber">
        /// Phone number.
        /// </param>
        /// <param name="agentLoginName">
        /// Agent login name.
        /// </param>
        public void PopulateMessage(string callId, string callIdHex, string compatibleCallId, string arrivalTime, string callerAni
        , string callerDnis, string callerName, string callSetName, string callSetId, string tenantId, string tenantName, string agentLoginName, string agentGlobalId, string agentFName, string agentLName, string groupId, string callDir, string phoneNumber, bool isTransfer, string logData, string callerMessage, bool isAgentToAgent, bool isCallBack, bool isPredictive, bool isPreview, string mediaType, string skills, int clientTimeOffsetFromServer)
        {
            // Any call that matches none of the branches below, including an unknown callDir,
            // stays Conference.
            CallDirectionTypes direction = CallDirectionTypes.Conference;//default to 3 'conference'
            // The flags are tested before callDir, and in this order, so a callback that is also
            // predictive is reported as CallBack.
            if(isAgentToAgent)
            {
                direction = CallDirectionTypes.Conference;
            }
            else if (isCallBack)
            {
                direction = CallDirectionTypes.CallBack;
            }
            else if (isPredictive)
            {
                direction = CallDirectionTypes.PredictiveOutDial;
            }
            else if (isPreview)
            {
                direction = CallDirectionTypes.PreviewOutDial;
            }
            else if(callDir == "OutDial")
            {
                direction = CallDirectionTypes.OutDial;
            }
            else if(callDir == "Incoming")
            {
                direction = CallDirectionTypes.Incoming;
            }
            MediaStreamTypes mediaStreamType = MediaStreamTypes.Voice;
            // ToUpper makes the match case-insensitive, but a null mediaType throws here before
            // any message is built.
            switch(mediaType.ToUpper())
            {
                case "CALLBACK":
                    mediaStreamType = MediaStreamTypes.CallBack;
                    break;
                case "EMAIL":
                    mediaStreamType = MediaStreamTypes.Email;
                    break;
                case "CHAT":
                    mediaStreamType = MediaStreamTypes.IM;
                    break;
                case "VOICEMAIL":
                    mediaStreamType = MediaStreamTypes.VoiceMail;
                    break;
                case "VOIP":
                // "VOIP" and any unrecognised media type both map to Voice.
                default:
                    mediaStreamType = MediaStreamTypes.Voice;
                    break;
            }

            if (!string.IsNullOrEmpty(compatibleCallId))
            {
                WriteToLog(DebugLevelType.Med7, string.Format("CompatibleCallId {0} was passed and will be used as call id in call info", compatibleCallId));
            }
            // A non-empty compatibleCallId replaces callId in the CallId field, while ActualCallID
            // below always carries the original callId. Either string must parse as an unsigned
            // 64-bit number, or a FormatException or OverflowException is thrown.
            ulong finalCallId = string.IsNullOrEmpty(compatibleCallId) ? Convert.ToUInt64(callId) : Convert.ToUInt64(compatibleCallId);
            // The numeric fields are parsed while the chain is built, so a bad tenantId,
            // agentGlobalId, groupId, callSetId or arrivalTime throws part-way and leaves message
            // unassigned.
            message = new global::BELLALIN.IPC.FieldsContainerMessage(global::BELLALIN.Types.MessageTypes.AgentInfo)
            .Append(new global::BELLALIN.IPC.TenantId(Int32.Parse(tenantId)))
            .Append(new global::BELLALIN.IPC.CallerName(callerName))
            .Append(new global::BELLALIN.IPC.CallerMessage(callerMessage))
            .Append(new global::BELLALIN.IPC.CallerDNIS(callerDnis))
            .Append(new global::BELLALIN.IPC.CallerANI(callerAni))
            .Append(new global::BELLALIN.IPC.CallOutMediaAddress(phoneNumber))
            .Append(new global::BELLALIN.IPC.AgentGlobalId(UInt64.Parse(agentGlobalId)))
            .Append(new global::BELLALIN.IPC.AgentName(agentLoginName))
            .Append(new global::BELLALIN.IPC.AgentFirstName(agentFName))
            .Append(new global::BELLALIN.IPC.AgentLastName(agentLName))
            .Append(new global::BELLALIN.IPC.TrunkGroupID(UInt32.Parse(groupId)))
            .Append(new global::BELLALIN.IPC.Fields.UInt32Field(global::BELLALIN.Types.FID.CallSetId, UInt32.Parse(callSetId)))
            .Append(new global::BELLALIN.IPC.CallSetName(callSetName))
            .Append(new global::BELLALIN.IPC.Fields.Int64Field(global::BELLALIN.Types.FID.MillisecondsPortionOfArrivalTime, long.Parse(arrivalTime)))
            .Append(new global::BELLALIN.IPC.Fields.UInt64Field(global::BELLALIN.Types.FID.CallId, finalCallId))
            .Append(new global::BELLALIN.IPC.ActualCallID(Convert.ToUInt64(callId)))
            .Append(new global::BELLALIN.IPC.IsTransfer(isTransfer))
            .Append(new global::BELLALIN.IPC.LogData(logData))
            .Append(new global::BELLALIN.IPC.TenantName(tenantName))
            .Append(new global::BELLALIN.IPC.Fields.EnumField<CallDirectionTypes>(global::BELLALIN.Types.FID.CallOutMediaType, direction))
            .Append(new global::BELLALIN.IPC.ScreenRecording(true))
            .Append(new global::BELLALIN.IPC.MediaStreamType((global::BELLALIN.Types.MediaStreamTypes)mediaStreamType))
            .Append(new global::BELLALIN.IPC.SkillName(skills))
            .Append(new global::BELLALIN.IPC.ClientTimeOffsetFromServer(clientTimeOffsetFromServer)); 
            // Logs both ids so the recorded call can be matched to the call-info id when
            // compatibleCallId overrode it.
            WriteToLog(DebugLevelType.Med7, string.Format("IPC PopulateMessage recordedCallId = {0}, callInfoCallId = {1}, callMediaType = {2}", Convert.ToUInt64(callId), finalCallId, mediaStreamType.ToString()));
        }

        [OperationContract]
        [WebInvoke(UriTemplate = "/SetSrsVirtualDir/?virtualDir={virtualDir}", Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public void SetSrsVirtualDir(string virtualDir)
        {
            // The directory goes into a single shared helper instance, so the last value set
            // applies to every later upload that reads it.
            UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory = virtualDir;
            this.WriteToLog(DebugLevelType.Med7, string.Format("ScreenRecordingService: Set upload directory to: {0}.", UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory));
        }
    }
    #endregion // Miscellaneous screen recording service methods
}
