using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    // Fields whose value is an IPC address (AddressField).
    // One class per FID that FidsDictionary registers: _fid is its key, the parser builds it with the
    // parameterless constructor and ConstructField with the one that takes the value.
    public class PrimaryConnectionServerAddress : AddressField { public static readonly FID _fid = FID.FID_PRIMARYCSADDRESS; public PrimaryConnectionServerAddress() : base(_fid, null) { } public PrimaryConnectionServerAddress(IPCAddress value) : base(_fid, value) { } }
    public class ConnectionServerAddress : AddressField { public static readonly FID _fid = FID.FID_CSADDRESS; public ConnectionServerAddress() : base(_fid, null) { } public ConnectionServerAddress(IPCAddress value) : base(_fid, value) { } }
    public class SourceAddress : AddressField {
        public static readonly FID _fid = FID.IPC_SOURCE_ADDRESS; public SourceAddress() : base(_fid, null) { } public SourceAddress(IPCAddress value) : base(_fid, value) { }
        public static IPCAddress GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as AddressField; return f == null ? null : f.IpcAddress; }
    }
    public class IpcSourceAddress : AddressField { public static readonly FID _fid = FID.IPC_SOURCE_ADDRESS; public IpcSourceAddress() : base(_fid, null) { } public IpcSourceAddress(IPCAddress value) : base(_fid, value) { } }
    public class DestinationAddress : AddressField {
        public static readonly FID _fid = FID.IPC_DESTINATION_ADDRESS; public DestinationAddress() : base(_fid, null) { } public DestinationAddress(IPCAddress value) : base(_fid, value) { }
        public static IPCAddress GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as AddressField; return f == null ? null : f.IpcAddress; }
    }
    public class SenderAddress : AddressField {
        public static readonly FID _fid = FID.FID_SENDERADDRESS; public SenderAddress() : base(_fid, null) { } public SenderAddress(IPCAddress value) : base(_fid, value) { }
        public static IPCAddress GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as AddressField; return f == null ? null : f.IpcAddress; }
    }
    public class AgentAddress : AddressField { public static readonly FID _fid = FID.FID_AGENTADDRESS; public AgentAddress() : base(_fid, null) { } public AgentAddress(IPCAddress value) : base(_fid, value) { } }
    public class CallerMediaAddress : AddressField { public static readonly FID _fid = FID.FID_CALLERMEDIAADDRESS; public CallerMediaAddress() : base(_fid, null) { } public CallerMediaAddress(IPCAddress value) : base(_fid, value) { } }
    public class AgentInteractionServerAddress : AddressField { public static readonly FID _fid = FID.FID_AISADDRESS; public AgentInteractionServerAddress() : base(_fid, null) { } public AgentInteractionServerAddress(IPCAddress value) : base(_fid, value) { } }
    public class MMS_Address : AddressField { public static readonly FID _fid = FID.FID_MMS_ADDRESS; public MMS_Address() : base(_fid, null) { } public MMS_Address(IPCAddress value) : base(_fid, value) { } }
    public class AgentTransferingAddress : AddressField { public static readonly FID _fid = FID.AGENT_IPC_TRANSFERER_ADDRESS; public AgentTransferingAddress() : base(_fid, null) { } public AgentTransferingAddress(IPCAddress value) : base(_fid, value) { } }
    public class IpcRegisteredAddress : AddressField {
        public static readonly FID _fid = FID.IPC_REGISTERED_ADDRESS; public IpcRegisteredAddress() : base(_fid, null) { } public IpcRegisteredAddress(IPCAddress value) : base(_fid, value) { }
        public static IPCAddress GetValueFromMessage(FieldsContainerMessage msg) { var f = msg.GetFirst(_fid) as AddressField; return f == null ? null : f.IpcAddress; }
    }
    public class AgentTransferAddress : AddressField { public static readonly FID _fid = FID.AGENT_IPC_TRANSFEREE_ADDRESS; public AgentTransferAddress() : base(_fid, null) { } public AgentTransferAddress(IPCAddress value) : base(_fid, value) { } }
    public class ReplyAddress : AddressField { public static readonly FID _fid = FID.IPC_REPLY_ADDRESS; public ReplyAddress() : base(_fid, null) { } public ReplyAddress(IPCAddress value) : base(_fid, value) { } }
}
