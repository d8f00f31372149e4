using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    // Fields whose value is a point in time, in seconds (U32TimeInSecondsField).
    // One class per FID that FidsDictionary registers: _fid is its key, the parser builds it with the
    // parameterless constructor and ConstructField with the one that takes the value.
    public class CallArrivalTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_CallArrivalTime; public CallArrivalTime() : base(_fid, 0) { } public CallArrivalTime(uint value) : base(_fid, value) { } }
    public class CallTerminatedTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_CS_CALL_TERMINATED_TIME; public CallTerminatedTime() : base(_fid, 0) { } public CallTerminatedTime(uint value) : base(_fid, value) { } }
    public class MessageCreationTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_MESSAGECREATIONTIME; public MessageCreationTime() : base(_fid, 0) { } public MessageCreationTime(uint value) : base(_fid, value) { } }
    public class SendReceiveTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_SENDRECEIVETIME; public SendReceiveTime() : base(_fid, 0) { } public SendReceiveTime(uint value) : base(_fid, value) { } }
    public class CISEventCreationTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_CIS_EVENT_CREATION_TIME; public CISEventCreationTime() : base(_fid, 0) { } public CISEventCreationTime(uint value) : base(_fid, value) { } }
    public class ItemArrivalTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_ITEM_ARRIVAL_TIME; public ItemArrivalTime() : base(_fid, 0) { } public ItemArrivalTime(uint value) : base(_fid, value) { } }
    public class RestoredFromArchiveMSRTimestamp : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_RESTORED_FROM_ARCHIVE_MSR_TIMESTAMP; public RestoredFromArchiveMSRTimestamp() : base(_fid, 0) { } public RestoredFromArchiveMSRTimestamp(uint value) : base(_fid, value) { } }
    public class ItemScheduleTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_SCHEDULE_TIME; public ItemScheduleTime() : base(_fid, 0) { } public ItemScheduleTime(uint value) : base(_fid, value) { } }
    public class EmailReceivedTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_EMAIL_RECEIVED_TIME; public EmailReceivedTime() : base(_fid, 0) { } public EmailReceivedTime(uint value) : base(_fid, value) { } }
    public class EmailSentTime : U32TimeInSecondsField { public static readonly FID _fid = FID.FID_EMAIL_SENT_TIME; public EmailSentTime() : base(_fid, 0) { } public EmailSentTime(uint value) : base(_fid, value) { } }
    public class StatsAgentStateTransitionTime : U32TimeInSecondsField { public static readonly FID _fid = FID.AGENT_STATE_TRANSITION_TIME; public StatsAgentStateTransitionTime() : base(_fid, 0) { } public StatsAgentStateTransitionTime(uint value) : base(_fid, value) { } }
}
