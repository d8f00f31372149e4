using System;
using BELLALIN.Types;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// One call recorded in a recorder's video file; written to the recording's description file
    /// when the recording ends.
    /// </summary>
    public class RecordingCallInfo
    {
        public RecordingCallInfo(string callId, string tenantId, string callerName, string callerMessage, string callerDnis,
            string callerAni, string agentLoginName, string groupId, string callSetName, DateTime arrivalTimeUtc,
            string callIdHex, string compatibleCallId, bool isTransfer, string logData, string tenantName,
            MediaStreamTypes callMediaType, CallDirectionTypes callType, string fileName, int clientTimeOffset, string skills)
        {
            CallIDAsString = callId;
            TenantId = tenantId;
            CallerName = callerName;
            CallerMessage = callerMessage;
            CallerDnis = callerDnis;
            CallerAni = callerAni;
            AgentLoginName = agentLoginName;
            GroupId = groupId;
            CallSetName = callSetName;
            ArrivalTimeUtc = arrivalTimeUtc;
            CallIdHex = callIdHex;
            CompatibleCallId = compatibleCallId;
            IsTransfer = isTransfer;
            LogData = logData;
            TenantName = tenantName;
            CallMediaType = callMediaType;
            CallType = callType;
            FileName = fileName;
            ClientTimeOffset = clientTimeOffset;
            Skills = skills;
        }

        public string CallIDAsString { get; private set; }

        /// <summary>
        /// The call id as the caller sent it.
        /// </summary>
        public ulong ActualCallId
        {
            get { return Convert.ToUInt64(CallIDAsString); }
        }

        /// <summary>
        /// The compatible call id when one was sent, otherwise the call id.
        /// </summary>
        public ulong CallId
        {
            get { return string.IsNullOrEmpty(CompatibleCallId) ? ActualCallId : Convert.ToUInt64(CompatibleCallId); }
        }

        public string TenantId { get; private set; }
        public string CallerName { get; private set; }
        public string CallerMessage { get; private set; }
        public string CallerDnis { get; private set; }
        public string CallerAni { get; private set; }
        public string AgentLoginName { get; private set; }
        public string GroupId { get; private set; }
        public string CallSetName { get; private set; }
        public DateTime ArrivalTimeUtc { get; private set; }
        public string CallIdHex { get; private set; }
        public string CompatibleCallId { get; private set; }
        public bool IsTransfer { get; private set; }
        public string LogData { get; private set; }
        public string TenantName { get; private set; }
        public MediaStreamTypes CallMediaType { get; private set; }
        public CallDirectionTypes CallType { get; private set; }
        public string FileName { get; private set; }
        public int ClientTimeOffset { get; private set; }
        public string Skills { get; private set; }

        /// <summary>
        /// Where the call begins in the video, in milliseconds from the recording's start.
        /// </summary>
        public long ImageOffset { get; private set; }

        /// <summary>
        /// End of the call, millisecond-precision UTC; 0 until the call's recording is stopped.
        /// </summary>
        public long TerminatedTime { get; set; }

        public void SetImageOffset(DateTime sessionIntervalStart)
        {
            ImageOffset = (long)(ArrivalTimeUtc - sessionIntervalStart).TotalMilliseconds;
        }
    }
}
