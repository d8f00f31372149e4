using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    // Fields whose value is a whole number or an enum value.
    // One class per FID that FidsDictionary registers: _fid is its key, the parser builds it with the
    // parameterless constructor and ConstructField with the one that takes the value.
    public class GenericServerId : UInt32Field { public static readonly FID _fid = FID.FID_GS_SERVERID; public GenericServerId() : base(_fid, 0) { } public GenericServerId(uint value) : base(_fid, value) { } }
    public class GenericServerType : Int32Field { public static readonly FID _fid = FID.FID_GS_SERVERTYPE; public GenericServerType() : base(_fid, 0) { } public GenericServerType(int value) : base(_fid, value) { } }
    public class ClientId : UInt32Field { public static readonly FID _fid = FID.FID_CLIENT_ID; public ClientId() : base(_fid, 0) { } public ClientId(uint value) : base(_fid, value) { } }
    public class ServerId : UInt32Field { public static readonly FID _fid = FID.FID_SERVER_ID; public ServerId() : base(_fid, 0) { } public ServerId(uint value) : base(_fid, value) { } }
    public class ServerType : Int32Field { public static readonly FID _fid = FID.FID_SERVER_TYPE; public ServerType() : base(_fid, 0) { } public ServerType(int value) : base(_fid, value) { } }
    public class BindID : UInt32Field { public static readonly FID _fid = FID.BIND_ID; public BindID() : base(_fid, 0) { } public BindID(uint value) : base(_fid, value) { } }
    public class AgentState : Int32Field { public static readonly FID _fid = FID.FID_AGENT_STATE; public AgentState() : base(_fid, 0) { } public AgentState(int value) : base(_fid, value) { } }
    public class EntryPointId : UInt32Field { public static readonly FID _fid = FID.FID_ENTRY_POINT_ID; public EntryPointId() : base(_fid, 0) { } public EntryPointId(uint value) : base(_fid, value) { } }
    public class CallSetId : UInt32Field { public static readonly FID _fid = FID.FID_CALLSETID; public CallSetId() : base(_fid, 0) { } public CallSetId(uint value) : base(_fid, value) { } }
    public class MailState : Int32Field { public static readonly FID _fid = FID.FID_MAIL_STATE; public MailState() : base(_fid, 0) { } public MailState(int value) : base(_fid, value) { } }
    public class TenantId : Int32Field { public static readonly FID _fid = FID.FID_TENANT_ID; public TenantId() : base(_fid, 0) { } public TenantId(int value) : base(_fid, value) { } }
    public class FolderId : Int32Field { public static readonly FID _fid = FID.FID_FOLDER_ID; public FolderId() : base(_fid, 0) { } public FolderId(int value) : base(_fid, value) { } }
    public class OriginalFolderId : Int32Field { public static readonly FID _fid = FID.FID_ORIGINAL_FOLDER_ID; public OriginalFolderId() : base(_fid, 0) { } public OriginalFolderId(int value) : base(_fid, value) { } }
    public class SegmentId : Int32Field { public static readonly FID _fid = FID.FID_RECORDING_SEGMENT_ID; public SegmentId() : base(_fid, 0) { } public SegmentId(int value) : base(_fid, value) { } }
    public class CodecId : Int32Field { public static readonly FID _fid = FID.FID_CODEC_ID; public CodecId() : base(_fid, 0) { } public CodecId(int value) : base(_fid, value) { } }
    public class FrameRate : Int32Field { public static readonly FID _fid = FID.FID_FRAMERATE; public FrameRate() : base(_fid, 0) { } public FrameRate(int value) : base(_fid, value) { } }
    public class DialingPlanError : Int32Field { public static readonly FID _fid = FID.FID_DIALING_PLAN_ERROR; public DialingPlanError() : base(_fid, 0) { } public DialingPlanError(int value) : base(_fid, value) { } }
    public class LoggingMessageSendCounter : Int32Field { public static readonly FID _fid = FID.FID_LOGGING_MESSAGE_SEND_COUNTER; public LoggingMessageSendCounter() : base(_fid, 0) { } public LoggingMessageSendCounter(int value) : base(_fid, value) { } }
    public class RoutingPriority : Int32Field { public static readonly FID _fid = FID.FID_ROUTING_PRIORITY; public RoutingPriority() : base(_fid, 0) { } public RoutingPriority(int value) : base(_fid, value) { } }
    public class VoiceMailCounter : Int32Field { public static readonly FID _fid = FID.FID_VOICEMAIL_COUNTER; public VoiceMailCounter() : base(_fid, 0) { } public VoiceMailCounter(int value) : base(_fid, value) { } }
    public class ProtocolDisconnectCode : Int32Field { public static readonly FID _fid = FID.FID_PROTOCOL_DISCONNECT_CODE; public ProtocolDisconnectCode() : base(_fid, 0) { } public ProtocolDisconnectCode(int value) : base(_fid, value) { } }
    public class AgentPriority : Int32Field { public static readonly FID _fid = FID.FID_AGENT_PRIORITY; public AgentPriority() : base(_fid, 0) { } public AgentPriority(int value) : base(_fid, value) { } }
    public class SkillCondition : Int32Field { public static readonly FID _fid = FID.FID_SKILLCONDITION; public SkillCondition() : base(_fid, 0) { } public SkillCondition(int value) : base(_fid, value) { } }
    public class RequiredSkillLevel : Int32Field { public static readonly FID _fid = FID.FID_SKILLLEVEL; public RequiredSkillLevel() : base(_fid, 0) { } public RequiredSkillLevel(int value) : base(_fid, value) { } }
    public class MaxSkillLevel : Int32Field { public static readonly FID _fid = FID.FID_MAXSKILLLEVEL; public MaxSkillLevel() : base(_fid, 0) { } public MaxSkillLevel(int value) : base(_fid, value) { } }
    public class MinSkillLevel : Int32Field { public static readonly FID _fid = FID.FID_MINSKILLLEVEL; public MinSkillLevel() : base(_fid, 0) { } public MinSkillLevel(int value) : base(_fid, value) { } }
    public class SkillId : Int32Field { public static readonly FID _fid = FID.FID_SKILLID; public SkillId() : base(_fid, 0) { } public SkillId(int value) : base(_fid, value) { } }
    public class NumberOfHandlingAgents : Int32Field { public static readonly FID _fid = FID.FID_NUMBEROFHANDLINGAGENTS; public NumberOfHandlingAgents() : base(_fid, 0) { } public NumberOfHandlingAgents(int value) : base(_fid, value) { } }
    public class WrapupCode : Int32Field { public static readonly FID _fid = FID.FID_WRAPUPCODE; public WrapupCode() : base(_fid, 0) { } public WrapupCode(int value) : base(_fid, value) { } }
    public class CallStateId : Int32Field { public static readonly FID _fid = FID.FID_CALLSTATEID; public CallStateId() : base(_fid, 0) { } public CallStateId(int value) : base(_fid, value) { } }
    public class ConnectionServerId : Int32Field { public static readonly FID _fid = FID.FID_CONNECTIONSERVERID; public ConnectionServerId() : base(_fid, 0) { } public ConnectionServerId(int value) : base(_fid, value) { } }
    public class TrunkId : Int32Field { public static readonly FID _fid = FID.FID_TRUNKID; public TrunkId() : base(_fid, 0) { } public TrunkId(int value) : base(_fid, value) { } }
    public class EventId : Int32Field { public static readonly FID _fid = FID.FID_EVENTID; public EventId() : base(_fid, 0) { } public EventId(int value) : base(_fid, value) { } }
    public class AgentInteractionServerID : Int32Field { public static readonly FID _fid = FID.FID_AISERVERID; public AgentInteractionServerID() : base(_fid, 0) { } public AgentInteractionServerID(int value) : base(_fid, value) { } }
    public class AccountId : Int32Field { public static readonly FID _fid = FID.FID_ACCOUNT_ID; public AccountId() : base(_fid, 0) { } public AccountId(int value) : base(_fid, value) { } }
    public class PSTNLineState : Int32Field { public static readonly FID _fid = FID.FID_STAT_TCS_LINE_STATE; public PSTNLineState() : base(_fid, 0) { } public PSTNLineState(int value) : base(_fid, value) { } }
    public class PSTNLineType : Int32Field { public static readonly FID _fid = FID.FID_STAT_TCS_LINE_TYPE; public PSTNLineType() : base(_fid, 0) { } public PSTNLineType(int value) : base(_fid, value) { } }
    public class CallStateID : UInt32Field { public static readonly FID _fid = FID.FID_CALLSTATEID; public CallStateID() : base(_fid, 0) { } public CallStateID(uint value) : base(_fid, value) { } }
    public class MMS_Id : UInt32Field { public static readonly FID _fid = FID.FID_MMS_ID; public MMS_Id() : base(_fid, 0) { } public MMS_Id(uint value) : base(_fid, value) { } }
    public class PingInterval : UInt32Field { public static readonly FID _fid = FID.FID_PING_INTERVAL; public PingInterval() : base(_fid, 0) { } public PingInterval(uint value) : base(_fid, value) { } }
    public class ConnectionRequestId : UInt32Field { public static readonly FID _fid = FID.FID_CONNECTIONREQUEST_ID; public ConnectionRequestId() : base(_fid, 0) { } public ConnectionRequestId(uint value) : base(_fid, value) { } }
    public class TrunkGroupID : UInt32Field { public static readonly FID _fid = FID.FID_TRUNKGROUPID; public TrunkGroupID() : base(_fid, 0) { } public TrunkGroupID(uint value) : base(_fid, value) { } }
    public class OperationalStatus : UInt32Field { public static readonly FID _fid = FID.FID_OPERATIONALSTATUS; public OperationalStatus() : base(_fid, 0) { } public OperationalStatus(uint value) : base(_fid, value) { } }
    public class RescheduleCounter : UInt32Field { public static readonly FID _fid = FID.FID_RESCHEDULE_COUNTER; public RescheduleCounter() : base(_fid, 0) { } public RescheduleCounter(uint value) : base(_fid, value) { } }
    public class ImmediateDialing : UInt32Field { public static readonly FID _fid = FID.FID_IMMEDIATE_DIALING; public ImmediateDialing() : base(_fid, 0) { } public ImmediateDialing(uint value) : base(_fid, value) { } }
    public class CallBackWithAttachment : UInt32Field { public static readonly FID _fid = FID.FID_CALLBACK_WITH_ATTACHMENT; public CallBackWithAttachment() : base(_fid, 0) { } public CallBackWithAttachment(uint value) : base(_fid, value) { } }
    public class PDSNumberOfTrunks : UInt32Field { public static readonly FID _fid = FID.FID_TRUNKS_NUMBER; public PDSNumberOfTrunks() : base(_fid, 0) { } public PDSNumberOfTrunks(uint value) : base(_fid, value) { } }
    public class CallsPerSecond : UInt32Field { public static readonly FID _fid = FID.FID_CALLS_PER_SECOND; public CallsPerSecond() : base(_fid, 0) { } public CallsPerSecond(uint value) : base(_fid, value) { } }
    public class CallerIvrDisconnectReason : UInt32Field { public static readonly FID _fid = FID.FID_IVR_DISCONNECT_REASON; public CallerIvrDisconnectReason() : base(_fid, 0) { } public CallerIvrDisconnectReason(uint value) : base(_fid, value) { } }
    public class HangupReason : UInt32Field { public static readonly FID _fid = FID.FID_HANGUPREASON; public HangupReason() : base(_fid, 0) { } public HangupReason(uint value) : base(_fid, value) { } }
    public class OnHoldCounter : UInt32Field { public static readonly FID _fid = FID.FID_ON_HOLD_COUNTER; public OnHoldCounter() : base(_fid, 0) { } public OnHoldCounter(uint value) : base(_fid, value) { } }
    public class TransferCounter : UInt32Field { public static readonly FID _fid = FID.FID_TRANSFER_COUNTER; public TransferCounter() : base(_fid, 0) { } public TransferCounter(uint value) : base(_fid, value) { } }
    public class RingCounter : UInt32Field { public static readonly FID _fid = FID.FID_RING_COUNTER; public RingCounter() : base(_fid, 0) { } public RingCounter(uint value) : base(_fid, value) { } }
    public class OnHoldTime : UInt32Field { public static readonly FID _fid = FID.FID_ON_HOLD_TIME; public OnHoldTime() : base(_fid, 0) { } public OnHoldTime(uint value) : base(_fid, value) { } }
    public class TalkTime : UInt32Field { public static readonly FID _fid = FID.FID_TALK_TIME; public TalkTime() : base(_fid, 0) { } public TalkTime(uint value) : base(_fid, value) { } }
    public class InQueueTime : UInt32Field { public static readonly FID _fid = FID.FID_INQUEUE_TIME; public InQueueTime() : base(_fid, 0) { } public InQueueTime(uint value) : base(_fid, value) { } }
    public class CallerLanguageID : UInt32Field { public static readonly FID _fid = FID.FID_CALLER_LANGUAGE_ID; public CallerLanguageID() : base(_fid, 0) { } public CallerLanguageID(uint value) : base(_fid, value) { } }
    public class IpcApplicationInstance : UInt32Field { public static readonly FID _fid = FID.IPC_APPLICATION_INSTANCE; public IpcApplicationInstance() : base(_fid, 0) { } public IpcApplicationInstance(uint value) : base(_fid, value) { } }
    public class IpcApplicationIpAddress : UInt32Field {
        public static readonly FID _fid = FID.IPC_APPLICATION_IPADDRESS; public IpcApplicationIpAddress() : base(_fid, 0) { } public IpcApplicationIpAddress(uint value) : base(_fid, value) { }
        public static uint GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as UInt32Field; return f == null ? 0 : f.Value; }
    }
    public class IpcApplicationIpPort : UInt32Field {
        public static readonly FID _fid = FID.IPC_APPLICATION_IPPORT; public IpcApplicationIpPort() : base(_fid, 0) { } public IpcApplicationIpPort(uint value) : base(_fid, value) { }
        public static uint GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as UInt32Field; return f == null ? 0 : f.Value; }
    }
    public class IpcApplicationActive : UInt32Field {
        public static readonly FID _fid = FID.IPC_APPLICATION_ACTIVE; public IpcApplicationActive() : base(_fid, 0) { } public IpcApplicationActive(uint value) : base(_fid, value) { }
        public static uint GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as UInt32Field; return f == null ? 0 : f.Value; }
    }
    public class IpcApplicationStatus : UInt32Field { public static readonly FID _fid = FID.IPC_APPLICATION_STATUS; public IpcApplicationStatus() : base(_fid, 0) { } public IpcApplicationStatus(uint value) : base(_fid, value) { } }
    public class ConnectRetryCount : UInt32Field { public static readonly FID _fid = FID.FID_CONNECT_RETRY_COUNT; public ConnectRetryCount() : base(_fid, 0) { } public ConnectRetryCount(uint value) : base(_fid, value) { } }
    public class ConnectFailed : UInt32Field { public static readonly FID _fid = FID.FID_CONNECT_FAILED; public ConnectFailed() : base(_fid, 0) { } public ConnectFailed(uint value) : base(_fid, value) { } }
    public class PriorityCode : UInt32Field { public static readonly FID _fid = FID.FID_PRIORITY_CODE; public PriorityCode() : base(_fid, 0) { } public PriorityCode(uint value) : base(_fid, value) { } }
    public class PredictiveDialingServerID : UInt32Field { public static readonly FID _fid = FID.FID_PDSID; public PredictiveDialingServerID() : base(_fid, 0) { } public PredictiveDialingServerID(uint value) : base(_fid, value) { } }
    public class CampaignId : UInt32Field { public static readonly FID _fid = FID.FID_CAMPAIGN_ID; public CampaignId() : base(_fid, 0) { } public CampaignId(uint value) : base(_fid, value) { } }
    public class CampaignStatus : UInt32Field { public static readonly FID _fid = FID.FID_CAMPAIGN_STATUS; public CampaignStatus() : base(_fid, 0) { } public CampaignStatus(uint value) : base(_fid, value) { } }
    public class DetectionTimeout : UInt32Field { public static readonly FID _fid = FID.FID_DETECTION_TIMEOUT; public DetectionTimeout() : base(_fid, 0) { } public DetectionTimeout(uint value) : base(_fid, value) { } }
    public class AgentPDDispositionCode : UInt32Field { public static readonly FID _fid = FID.FID_PD_AGENT_DISPOSITION; public AgentPDDispositionCode() : base(_fid, 0) { } public AgentPDDispositionCode(uint value) : base(_fid, value) { } }
    public class JalvarexCallIntegrationServerID : UInt32Field { public static readonly FID _fid = FID.FID_CISID; public JalvarexCallIntegrationServerID() : base(_fid, 0) { } public JalvarexCallIntegrationServerID(uint value) : base(_fid, value) { } }
    public class PDSRingTimeout : UInt32Field { public static readonly FID _fid = FID.FID_PDS_RING_TIMEOUT; public PDSRingTimeout() : base(_fid, 0) { } public PDSRingTimeout(uint value) : base(_fid, value) { } }
    public class AgentCallCount : UInt32Field { public static readonly FID _fid = FID.FID_AGENT_CALL_COUNT; public AgentCallCount() : base(_fid, 0) { } public AgentCallCount(uint value) : base(_fid, value) { } }
    public class OptionalParameterId : UInt32Field { public static readonly FID _fid = FID.FID_CALLER_OPTIONAL_PARAMETER_ID; public OptionalParameterId() : base(_fid, 0) { } public OptionalParameterId(uint value) : base(_fid, value) { } }
    public class PreviousCampaignStatus : UInt32Field { public static readonly FID _fid = FID.FID_PREVIOUS_CAMPAIGN_STATUS; public PreviousCampaignStatus() : base(_fid, 0) { } public PreviousCampaignStatus(uint value) : base(_fid, value) { } }
    public class DestinationServerID : UInt32Field { public static readonly FID _fid = FID.FID_DESTINATION_SERVER_ID; public DestinationServerID() : base(_fid, 0) { } public DestinationServerID(uint value) : base(_fid, value) { } }
    public class ApplicationId : UInt32Field { public static readonly FID _fid = FID.FID_APPLICATION_ID; public ApplicationId() : base(_fid, 0) { } public ApplicationId(uint value) : base(_fid, value) { } }
    public class ContactId : UInt32Field { public static readonly FID _fid = FID.FID_CONTACT_ID; public ContactId() : base(_fid, 0) { } public ContactId(uint value) : base(_fid, value) { } }
    public class EMailAgedRefCount : UInt32Field { public static readonly FID _fid = FID.FID_EMAIL_AGED_REFCOUNT; public EMailAgedRefCount() : base(_fid, 0) { } public EMailAgedRefCount(uint value) : base(_fid, value) { } }
    public class HistoryTrackingLength : UInt32Field { public static readonly FID _fid = FID.FID_HISTORY_TRACKING_LENGTH; public HistoryTrackingLength() : base(_fid, 0) { } public HistoryTrackingLength(uint value) : base(_fid, value) { } }
    public class ThreadID : UInt32Field { public static readonly FID _fid = FID.FID_THREAD_ID; public ThreadID() : base(_fid, 0) { } public ThreadID(uint value) : base(_fid, value) { } }
    public class CISApplicationId : UInt32Field { public static readonly FID _fid = FID.FID_CIS_APPLICATION_ID; public CISApplicationId() : base(_fid, 0) { } public CISApplicationId(uint value) : base(_fid, value) { } }
    public class WrapupTime : UInt32Field { public static readonly FID _fid = FID.FID_WRAPUPTIME; public WrapupTime() : base(_fid, 0) { } public WrapupTime(uint value) : base(_fid, value) { } }
    public class MediaChannelDirection : UInt32Field { public static readonly FID _fid = FID.FID_MEDIA_CHANNEL_DIRECTION; public MediaChannelDirection() : base(_fid, 0) { } public MediaChannelDirection(uint value) : base(_fid, value) { } }
    public class MediaChannelCapabiltyType : UInt32Field { public static readonly FID _fid = FID.FID_MEDIA_CAPABILITY_TYPE; public MediaChannelCapabiltyType() : base(_fid, 0) { } public MediaChannelCapabiltyType(uint value) : base(_fid, value) { } }
    public class CampaignMode : UInt32Field { public static readonly FID _fid = FID.FID_CAMPAIGN_MODE; public CampaignMode() : base(_fid, 0) { } public CampaignMode(uint value) : base(_fid, value) { } }
    public class AgentAvailableRoutingMode : UInt32Field { public static readonly FID _fid = FID.FID_AVAILABLE_ROUTING_MODE; public AgentAvailableRoutingMode() : base(_fid, 0) { } public AgentAvailableRoutingMode(uint value) : base(_fid, value) { } }
    public class AgentUnavailableRoutingMode : UInt32Field { public static readonly FID _fid = FID.FID_UNAVAILABLE_ROUTING_MODE; public AgentUnavailableRoutingMode() : base(_fid, 0) { } public AgentUnavailableRoutingMode(uint value) : base(_fid, value) { } }
    public class AgentLoggedOffRoutingMode : UInt32Field { public static readonly FID _fid = FID.FID_LOGGED_OFF_ROUTING_MODE; public AgentLoggedOffRoutingMode() : base(_fid, 0) { } public AgentLoggedOffRoutingMode(uint value) : base(_fid, value) { } }
    public class AgentBusyRoutingMode : UInt32Field { public static readonly FID _fid = FID.FID_BUSY_ROUTING_MODE; public AgentBusyRoutingMode() : base(_fid, 0) { } public AgentBusyRoutingMode(uint value) : base(_fid, value) { } }
    public class ReleasePendingTimeout : UInt32Field { public static readonly FID _fid = FID.FID_RELEASE_PENDING_TIMEOUT; public ReleasePendingTimeout() : base(_fid, 0) { } public ReleasePendingTimeout(uint value) : base(_fid, value) { } }
    public class DPSServerId : UInt32Field { public static readonly FID _fid = FID.FID_DPSID; public DPSServerId() : base(_fid, 0) { } public DPSServerId(uint value) : base(_fid, value) { } }
    public class AgentGlobalId : UInt64Field { public static readonly FID _fid = FID.AGENT_GLOBAL_ID; public AgentGlobalId() : base(_fid, 0) { } public AgentGlobalId(ulong value) : base(_fid, value) { } }
    public class WhisperToAgentGlobalId : UInt64Field { public static readonly FID _fid = FID.FID_WHISPERTOAGENTGLOBALID; public WhisperToAgentGlobalId() : base(_fid, 0) { } public WhisperToAgentGlobalId(ulong value) : base(_fid, value) { } }
    public class AgentTransferingGlobalId : UInt64Field { public static readonly FID _fid = FID.TRANSFERING_AGENT_ID; public AgentTransferingGlobalId() : base(_fid, 0) { } public AgentTransferingGlobalId(ulong value) : base(_fid, value) { } }
    public class SourceAgentGlobalId : UInt64Field { public static readonly FID _fid = FID.FID_SOURCE_AGENT_GLOBAL_ID; public SourceAgentGlobalId() : base(_fid, 0) { } public SourceAgentGlobalId(ulong value) : base(_fid, value) { } }
    public class StreamId : UInt64Field { public static readonly FID _fid = FID.FID_STREAMID; public StreamId() : base(_fid, 0) { } public StreamId(ulong value) : base(_fid, value) { } }
    public class SrcAgentGlobalId : UInt64Field { public static readonly FID _fid = FID.FID_SRC_AGENT_GLOBAL_ID; public SrcAgentGlobalId() : base(_fid, 0) { } public SrcAgentGlobalId(ulong value) : base(_fid, value) { } }
    public class DestinationAgentId : UInt64Field { public static readonly FID _fid = FID.FID_DST_AGENT_ID; public DestinationAgentId() : base(_fid, 0) { } public DestinationAgentId(ulong value) : base(_fid, value) { } }
    public class DstAgentGlobalId : UInt64Field { public static readonly FID _fid = FID.FID_DST_AGENT_GLOBAL_ID; public DstAgentGlobalId() : base(_fid, 0) { } public DstAgentGlobalId(ulong value) : base(_fid, value) { } }
    public class CompatibleCallId : UInt64Field { public static readonly FID _fid = FID.FID_COMPATIBLE_CALLID; public CompatibleCallId() : base(_fid, 0) { } public CompatibleCallId(ulong value) : base(_fid, value) { } }
    public class AcomOriginatingCallID : UInt64Field { public static readonly FID _fid = FID.FID_ACOM_OriginatingCallID; public AcomOriginatingCallID() : base(_fid, 0) { } public AcomOriginatingCallID(ulong value) : base(_fid, value) { } }
    public class CampaignGlobalId : UInt64Field { public static readonly FID _fid = FID.FID_CAMPAIGN_GLOBAL_ID; public CampaignGlobalId() : base(_fid, 0) { } public CampaignGlobalId(ulong value) : base(_fid, value) { } }
    public class LoggingMessageID : UInt64Field { public static readonly FID _fid = FID.FID_LOGGING_MESSAGE_ID; public LoggingMessageID() : base(_fid, 0) { } public LoggingMessageID(ulong value) : base(_fid, value) { } }
    public class QueueChangeSeqNum : UInt64Field { public static readonly FID _fid = FID.FID_QUEUE_CHANGE_SEQ_NUM; public QueueChangeSeqNum() : base(_fid, 0) { } public QueueChangeSeqNum(ulong value) : base(_fid, value) { } }
    public class QueueOfferedReason : Int32Field { public static readonly FID _fid = FID.FID_QUEUE_OFFERED_REASON; public QueueOfferedReason() : base(_fid, 0) { } public QueueOfferedReason(int value) : base(_fid, value) { } }
    public class ConferenceController : UInt64Field { public static readonly FID _fid = FID.FID_CONTROLLER_AGENT; public ConferenceController() : base(_fid, 0) { } public ConferenceController(ulong value) : base(_fid, value) { } }
    public class ActualCallID : UInt64Field { public static readonly FID _fid = FID.FID_ACTUAL_CALLID; public ActualCallID() : base(_fid, 0) { } public ActualCallID(ulong value) : base(_fid, value) { } }
    public class DPSConversationId : UInt64Field { public static readonly FID _fid = FID.FID_DPS_CONVERSATION_ID; public DPSConversationId() : base(_fid, 0) { } public DPSConversationId(ulong value) : base(_fid, value) { } }
    public class CallID : UInt64Field { public static readonly FID _fid = FID.FID_CALLID; public CallID() : base(_fid, 0) { } public CallID(ulong value) : base(_fid, value) { } }
    public class MediaStreamType : EnumField<MediaStreamTypes> { public static readonly FID _fid = FID.FID_MEDIASTREAMTYPE; public MediaStreamType() : base(_fid, default(MediaStreamTypes)) { } public MediaStreamType(MediaStreamTypes value) : base(_fid, value) { } }
    public class OutdialingProgressType : Int32Field { public static readonly FID _fid = FID.FID_OUTDIALING_PROGRESS; public OutdialingProgressType() : base(_fid, 0) { } public OutdialingProgressType(int value) : base(_fid, value) { } }
    public class ChangeItemStateBehavior : Int32Field { public static readonly FID _fid = FID.FID_CHANGE_ITEM_STATE_BEHAVIOR; public ChangeItemStateBehavior() : base(_fid, 0) { } public ChangeItemStateBehavior(int value) : base(_fid, value) { } }
    public class CallDirectionType : Int32Field { public static readonly FID _fid = FID.FID_CALL_DIRECTION_TYPE; public CallDirectionType() : base(_fid, 0) { } public CallDirectionType(int value) : base(_fid, value) { } }
    public class ConfigChangeType : Int32Field { public static readonly FID _fid = FID.FID_CONFIGCHANGETYPE; public ConfigChangeType() : base(_fid, 0) { } public ConfigChangeType(int value) : base(_fid, value) { } }
    public class NotificationId : UInt32Field { public static readonly FID _fid = FID.FID_NOTIFICATION_ID; public NotificationId() : base(_fid, 0) { } public NotificationId(uint value) : base(_fid, value) { } }
    public class IpcMessageId : UInt64Field {
        public static readonly FID _fid = FID.IPC_MESSAGE_ID; public IpcMessageId() : base(_fid, 0) { } public IpcMessageId(ulong value) : base(_fid, value) { }
        public static ulong GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as UInt64Field; return f == null ? 0 : f.Value; }
    }
    public class AttributeType : Int32Field { public static readonly FID _fid = FID.FID_ATTRIBUTE_TYPE; public AttributeType() : base(_fid, 0) { } public AttributeType(int value) : base(_fid, value) { } }
    public class AttributeSize : UInt32Field { public static readonly FID _fid = FID.FID_ATTRIBUTESIZE; public AttributeSize() : base(_fid, 0) { } public AttributeSize(uint value) : base(_fid, value) { } }
    public class StatementId : UInt32Field { public static readonly FID _fid = FID.FID_STATEMENT_ID; public StatementId() : base(_fid, 0) { } public StatementId(uint value) : base(_fid, value) { } }
    public class ClientType : Int32Field { public static readonly FID _fid = FID.FID_CLIENT_TYPE; public ClientType() : base(_fid, 0) { } public ClientType(int value) : base(_fid, value) { } }
    public class ErrorStatusCode : Int32Field { public static readonly FID _fid = FID.ERROR_STATUS; public ErrorStatusCode() : base(_fid, 0) { } public ErrorStatusCode(int value) : base(_fid, value) { } }
    public class InitializationDepth : Int32Field { public static readonly FID _fid = FID.FID_INITIALIZATION_DEPTH; public InitializationDepth() : base(_fid, 0) { } public InitializationDepth(int value) : base(_fid, value) { } }
    public class DbErrorInfoHRError : Int32Field { public static readonly FID _fid = FID.FID_DBERRORINFO_HRERROR; public DbErrorInfoHRError() : base(_fid, 0) { } public DbErrorInfoHRError(int value) : base(_fid, value) { } }
    public class DbErrorInfoHRESULT : Int32Field { public static readonly FID _fid = FID.FID_DBERRORINFO_HRESULT; public DbErrorInfoHRESULT() : base(_fid, 0) { } public DbErrorInfoHRESULT(int value) : base(_fid, value) { } }
    public class DbErrorInfoSQLNativeError : Int32Field { public static readonly FID _fid = FID.FID_DBERRORINFO_SQLNATIVEERROR; public DbErrorInfoSQLNativeError() : base(_fid, 0) { } public DbErrorInfoSQLNativeError(int value) : base(_fid, value) { } }
    public class DbErrorInfoHelpContext : UInt32Field { public static readonly FID _fid = FID.FID_DBERRORINFO_HELPCONTEXT; public DbErrorInfoHelpContext() : base(_fid, 0) { } public DbErrorInfoHelpContext(uint value) : base(_fid, value) { } }
    public class GroupID : UInt32Field { public static readonly FID _fid = FID.FID_GROUP_ID; public GroupID() : base(_fid, 0) { } public GroupID(uint value) : base(_fid, value) { } }
    public class TeamID : UInt32Field { public static readonly FID _fid = FID.FID_TEAM_ID; public TeamID() : base(_fid, 0) { } public TeamID(uint value) : base(_fid, value) { } }
    public class CallStateTimeout : UInt32Field { public static readonly FID _fid = FID.FID_CALLSTATETIMEOUT; public CallStateTimeout() : base(_fid, 0) { } public CallStateTimeout(uint value) : base(_fid, value) { } }
    public class InQueueTimeout : UInt32Field { public static readonly FID _fid = FID.FID_INQUEUETIMEOUT; public InQueueTimeout() : base(_fid, 0) { } public InQueueTimeout(uint value) : base(_fid, value) { } }
    public class CISSessionId : UInt32Field { public static readonly FID _fid = FID.FID_CIS_SESSION_ID; public CISSessionId() : base(_fid, 0) { } public CISSessionId(uint value) : base(_fid, value) { } }
    public class CISVersionId : Int32Field { public static readonly FID _fid = FID.FID_CIS_VERSION_ID; public CISVersionId() : base(_fid, 0) { } public CISVersionId(int value) : base(_fid, value) { } }
    public class CISKeepAlive : UInt32Field { public static readonly FID _fid = FID.FID_CIS_KEEPALIVE; public CISKeepAlive() : base(_fid, 0) { } public CISKeepAlive(uint value) : base(_fid, value) { } }
    public class CISMaskEvent : Int32Field { public static readonly FID _fid = FID.FID_CIS_MASK_EVENT_ID; public CISMaskEvent() : base(_fid, 0) { } public CISMaskEvent(int value) : base(_fid, value) { } }
    public class CISReasonCode : Int32Field { public static readonly FID _fid = FID.FID_CIS_ERROR_CODE; public CISReasonCode() : base(_fid, 0) { } public CISReasonCode(int value) : base(_fid, value) { } }
    public class CISRequestorId : UInt32Field { public static readonly FID _fid = FID.FID_CIS_REQUESTOR_ID; public CISRequestorId() : base(_fid, 0) { } public CISRequestorId(uint value) : base(_fid, value) { } }
    public class CISRequestStatus : Int32Field { public static readonly FID _fid = FID.FID_CIS_REQUEST_STATUS; public CISRequestStatus() : base(_fid, 0) { } public CISRequestStatus(int value) : base(_fid, value) { } }
    public class CISAisSnapshotVersion : Int32Field { public static readonly FID _fid = FID.FID_CIS_AIS_SNAPSHOT_VERSION; public CISAisSnapshotVersion() : base(_fid, 0) { } public CISAisSnapshotVersion(int value) : base(_fid, value) { } }
    public class CISAisAgentLoginStatus : Int32Field { public static readonly FID _fid = FID.FID_CIS_AGENT_LOGIN_STATUS; public CISAisAgentLoginStatus() : base(_fid, 0) { } public CISAisAgentLoginStatus(int value) : base(_fid, value) { } }
    public class AdapterLineId : UInt32Field { public static readonly FID _fid = FID.FID_ADAPTER_LINE_ID; public AdapterLineId() : base(_fid, 0) { } public AdapterLineId(uint value) : base(_fid, value) { } }
    public class AdapterChannelId : UInt32Field { public static readonly FID _fid = FID.FID_ADAPTER_CHANNEL_ID; public AdapterChannelId() : base(_fid, 0) { } public AdapterChannelId(uint value) : base(_fid, value) { } }
    public class AdapterAgentMode : Int32Field { public static readonly FID _fid = FID.FID_AGENT_MODE; public AdapterAgentMode() : base(_fid, 0) { } public AdapterAgentMode(int value) : base(_fid, value) { } }
    public class AdapterListenMode : Int32Field { public static readonly FID _fid = FID.FID_ADAPTER_LISTEN_MODE; public AdapterListenMode() : base(_fid, 0) { } public AdapterListenMode(int value) : base(_fid, value) { } }
    public class AdapterRingingType : Int32Field { public static readonly FID _fid = FID.FID_ADAPTER_RINGING_TYPE; public AdapterRingingType() : base(_fid, 0) { } public AdapterRingingType(int value) : base(_fid, value) { } }
    public class DetectionType : Int32Field { public static readonly FID _fid = FID.FID_DETECTION_TYPE; public DetectionType() : base(_fid, 0) { } public DetectionType(int value) : base(_fid, value) { } }
    public class CampaignEntryPointId : UInt32Field { public static readonly FID _fid = FID.FID_CAMPAIGN_ENTRY_POINT_ID; public CampaignEntryPointId() : base(_fid, 0) { } public CampaignEntryPointId(uint value) : base(_fid, value) { } }
    public class ThirdPartyCallDirection : Int32Field { public static readonly FID _fid = FID.FID_THIRD_PARTY_CALL_DIRECTION; public ThirdPartyCallDirection() : base(_fid, 0) { } public ThirdPartyCallDirection(int value) : base(_fid, value) { } }
    public class ThirdPartyMaxRingTime : UInt32Field { public static readonly FID _fid = FID.FID_THIRD_PARTY_MAX_RING_TIME; public ThirdPartyMaxRingTime() : base(_fid, 0) { } public ThirdPartyMaxRingTime(uint value) : base(_fid, value) { } }
    public class StopListenOption : Int32Field { public static readonly FID _fid = FID.FID_STOP_LISTEN_OPTION; public StopListenOption() : base(_fid, 0) { } public StopListenOption(int value) : base(_fid, value) { } }
    public class PlaybackAudioUseCase : Int32Field { public static readonly FID _fid = FID.FID_PLAYBACK_AUDIO_USE_CASE; public PlaybackAudioUseCase() : base(_fid, 0) { } public PlaybackAudioUseCase(int value) : base(_fid, value) { } }
    public class PlaybackAudioLineType : Int32Field { public static readonly FID _fid = FID.FID_PLAYBACK_AUDIO_LINE_TYPE; public PlaybackAudioLineType() : base(_fid, 0) { } public PlaybackAudioLineType(int value) : base(_fid, value) { } }
    public class AgentID : UInt32Field { public static readonly FID _fid = FID.FID_AGENT_ID; public AgentID() : base(_fid, 0) { } public AgentID(uint value) : base(_fid, value) { } }
    public class OriginatingCallID : UInt64Field { public static readonly FID _fid = FID.FID_ORIGINATING_CALLID; public OriginatingCallID() : base(_fid, 0) { } public OriginatingCallID(ulong value) : base(_fid, value) { } }
    public class RecordItemResult : Int32Field { public static readonly FID _fid = FID.FID_RECORDING_ITEM_RESULT; public RecordItemResult() : base(_fid, 0) { } public RecordItemResult(int value) : base(_fid, value) { } }
    public class LastACDFolderId : Int32Field { public static readonly FID _fid = FID.FID_LAST_ACD_FOLDER_ID; public LastACDFolderId() : base(_fid, 0) { } public LastACDFolderId(int value) : base(_fid, value) { } }
    public class DestinationFolderId : Int32Field { public static readonly FID _fid = FID.FID_DESTINATION_FOLDER_ID; public DestinationFolderId() : base(_fid, 0) { } public DestinationFolderId(int value) : base(_fid, value) { } }
    public class ItemOperationTimout : UInt32Field { public static readonly FID _fid = FID.FID_ITEM_OPERATION_TIMEOUT; public ItemOperationTimout() : base(_fid, 0) { } public ItemOperationTimout(uint value) : base(_fid, value) { } }
    public class FolderOperationTimout : UInt32Field { public static readonly FID _fid = FID.FID_FOLDER_OPERATION_TIMEOUT; public FolderOperationTimout() : base(_fid, 0) { } public FolderOperationTimout(uint value) : base(_fid, value) { } }
    public class OriginatingAgentId : UInt32Field { public static readonly FID _fid = FID.FID_ORIGINATING_AGENTID; public OriginatingAgentId() : base(_fid, 0) { } public OriginatingAgentId(uint value) : base(_fid, value) { } }
    public class SegregationGroupId : UInt32Field { public static readonly FID _fid = FID.FID_SEGREGATION_GROUP_ID; public SegregationGroupId() : base(_fid, 0) { } public SegregationGroupId(uint value) : base(_fid, value) { } }
    public class EmailImportance : Int32Field { public static readonly FID _fid = FID.FID_EMAIL_IMPORTANCE; public EmailImportance() : base(_fid, 0) { } public EmailImportance(int value) : base(_fid, value) { } }
    public class ItemState : Int32Field { public static readonly FID _fid = FID.FID_ITEM_STATE; public ItemState() : base(_fid, 0) { } public ItemState(int value) : base(_fid, value) { } }
    public class ChangeItemStateStatus : Int32Field { public static readonly FID _fid = FID.FID_ITEM_STATE_CHANGE_RESULT; public ChangeItemStateStatus() : base(_fid, 0) { } public ChangeItemStateStatus(int value) : base(_fid, value) { } }
    public class ItemMoveReasons : Int32Field { public static readonly FID _fid = FID.FID_REASON_ITEM_IN_THIS_FOLDER; public ItemMoveReasons() : base(_fid, 0) { } public ItemMoveReasons(int value) : base(_fid, value) { } }
    public class CallArrivalStatus : Int32Field { public static readonly FID _fid = FID.FID_CALL_ARRIVAL_RESULT; public CallArrivalStatus() : base(_fid, 0) { } public CallArrivalStatus(int value) : base(_fid, value) { } }
    public class BindType : Int32Field { public static readonly FID _fid = FID.BIND_TYPE; public BindType() : base(_fid, 0) { } public BindType(int value) : base(_fid, value) { } }
    public class CallRefusalReason : Int32Field { public static readonly FID _fid = FID.FID_CALL_REFUSAL_REASON; public CallRefusalReason() : base(_fid, 0) { } public CallRefusalReason(int value) : base(_fid, value) { } }
    public class CallInitiationStatus : Int32Field { public static readonly FID _fid = FID.FID_CALL_INITIATION_RESULT; public CallInitiationStatus() : base(_fid, 0) { } public CallInitiationStatus(int value) : base(_fid, value) { } }
    public class MaxEmailBodySize : UInt32Field { public static readonly FID _fid = FID.FID_MAX_EMAIL_BODY_SIZE; public MaxEmailBodySize() : base(_fid, 0) { } public MaxEmailBodySize(uint value) : base(_fid, value) { } }
    public class ContentSize : UInt32Field { public static readonly FID _fid = FID.FID_CONTENT_SIZE; public ContentSize() : base(_fid, 0) { } public ContentSize(uint value) : base(_fid, value) { } }
    public class MSServerId : UInt32Field { public static readonly FID _fid = FID.FID_MS_SERVER_ID; public MSServerId() : base(_fid, 0) { } public MSServerId(uint value) : base(_fid, value) { } }
    public class DeferType : Int32Field { public static readonly FID _fid = FID.FID_DEFER_TYPE; public DeferType() : base(_fid, 0) { } public DeferType(int value) : base(_fid, value) { } }
    public class DeferringGroupID : UInt32Field { public static readonly FID _fid = FID.FID_DEFERRING_GROUP_ID; public DeferringGroupID() : base(_fid, 0) { } public DeferringGroupID(uint value) : base(_fid, value) { } }
    public class DeferringAgentID : UInt32Field { public static readonly FID _fid = FID.FID_DEFERRING_AGENT_ID; public DeferringAgentID() : base(_fid, 0) { } public DeferringAgentID(uint value) : base(_fid, value) { } }
    public class DeferGroupID : UInt32Field { public static readonly FID _fid = FID.FID_DEFER_GROUP_ID; public DeferGroupID() : base(_fid, 0) { } public DeferGroupID(uint value) : base(_fid, value) { } }
    public class DeferAgentID : UInt32Field { public static readonly FID _fid = FID.FID_DEFER_AGENT_ID; public DeferAgentID() : base(_fid, 0) { } public DeferAgentID(uint value) : base(_fid, value) { } }
    public class DeferFolderID : Int32Field { public static readonly FID _fid = FID.FID_DEFER_FOLDER_ID; public DeferFolderID() : base(_fid, 0) { } public DeferFolderID(int value) : base(_fid, value) { } }
    public class EmailOutgoingItemType : Int32Field { public static readonly FID _fid = FID.FID_EMAIL_MSG_TYPE; public EmailOutgoingItemType() : base(_fid, 0) { } public EmailOutgoingItemType(int value) : base(_fid, value) { } }
    public class PullType : Int32Field { public static readonly FID _fid = FID.FID_PULL_TYPE; public PullType() : base(_fid, 0) { } public PullType(int value) : base(_fid, value) { } }
    public class AgeingRefCount : UInt32Field { public static readonly FID _fid = FID.FID_ITEM_AGED_REFCOUNT; public AgeingRefCount() : base(_fid, 0) { } public AgeingRefCount(uint value) : base(_fid, value) { } }
    public class LoggedInAgentsCount : UInt32Field { public static readonly FID _fid = FID.FID_LOGGED_IN_AGENTS_COUNT; public LoggedInAgentsCount() : base(_fid, 0) { } public LoggedInAgentsCount(uint value) : base(_fid, value) { } }
    public class LoggedInAgentsPerTenant : UInt32Field { public static readonly FID _fid = FID.FID_STAT_AGENTS_PER_TENANT; public LoggedInAgentsPerTenant() : base(_fid, 0) { } public LoggedInAgentsPerTenant(uint value) : base(_fid, value) { } }
    public class SegmentCallOffset : UInt32Field { public static readonly FID _fid = FID.FID_SEGMENT_CALL_OFFSET; public SegmentCallOffset() : base(_fid, 0) { } public SegmentCallOffset(uint value) : base(_fid, value) { } }
    public class SegmentImageOffset : UInt32Field { public static readonly FID _fid = FID.FID_SEGMENT_IMAGE_OFFSET; public SegmentImageOffset() : base(_fid, 0) { } public SegmentImageOffset(uint value) : base(_fid, value) { } }
    public class ClientTimeOffsetFromServer : Int32Field { public static readonly FID _fid = FID.FID_RECORDING_CLIENT_TIME_OFFSET; public ClientTimeOffsetFromServer() : base(_fid, 0) { } public ClientTimeOffsetFromServer(int value) : base(_fid, value) { } }
    public class StatsAgentState : Int32Field { public static readonly FID _fid = FID.FID_STAT_AGENT_STATE; public StatsAgentState() : base(_fid, 0) { } public StatsAgentState(int value) : base(_fid, value) { } }
    public class StatsReleaseCode : Int32Field { public static readonly FID _fid = FID.FID_STATS_RELEASE_CODE; public StatsReleaseCode() : base(_fid, 0) { } public StatsReleaseCode(int value) : base(_fid, value) { } }
    public class AgentInCallState : Int32Field { public static readonly FID _fid = FID.FID_AGENT_IN_CALL_STATE; public AgentInCallState() : base(_fid, 0) { } public AgentInCallState(int value) : base(_fid, value) { } }
    public class StatsCallDirection : Int32Field { public static readonly FID _fid = FID.FID_STATS_CALL_DIRECTION_TYPE; public StatsCallDirection() : base(_fid, 0) { } public StatsCallDirection(int value) : base(_fid, value) { } }
}
