using System;
using System.Runtime.InteropServices;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Header of the handshake messages: version (UserInfo block), type, total size and two flags.
    /// </summary>
    internal class HandshakeHeader
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct HeaderLayout
        {
            public int version;
            public int type;
            public int size;
            public int flags;
        }

        private static readonly int _serializedSize = Marshal.SizeOf(typeof(HeaderLayout));
        // The largest handshake body is a UserInfo block.
        private static readonly int _maxBodySize = Marshal.SizeOf(typeof(UserInfo.UserInfoLayout));

        public int Type { get; private set; }
        public int BodySize { get; set; }
        protected bool FlagA { get; set; }
        protected bool FlagB { get; set; }

        public int SerializedSize { get { return _serializedSize; } }

        public HandshakeHeader(int type, bool flagA, bool flagB)
        {
            Type = type;
            FlagA = flagA;
            FlagB = flagB;
        }

        public int Serialize(byte[] dest, ref int offset)
        {
            HeaderLayout l = new HeaderLayout();
            l.version = (int)IPCMessageVersion.UserInfo;
            l.type = Type;
            l.size = _serializedSize + BodySize;
            l.flags = (FlagA ? 1 : 0) | (FlagB ? 2 : 0);
            return Utils.SerializeLayout(dest, ref offset, l);
        }

        public int DeSerialize(byte[] src, ref int offset)
        {
            HeaderLayout l = new HeaderLayout();
            Utils.DeSerializeLayout(src, ref offset, ref l);
            if (l.version != (int)IPCMessageVersion.UserInfo || l.size < _serializedSize || l.size - _serializedSize > _maxBodySize)
                throw new IPCException("Not a handshake message");
            Type = l.type;
            BodySize = l.size - _serializedSize;
            FlagA = (l.flags & 1) != 0;
            FlagB = (l.flags & 2) != 0;
            return _serializedSize;
        }

        public int DeSerialize(byte[] src)
        {
            int offset = 0;
            return DeSerialize(src, ref offset);
        }
    }

    /// <summary>
    /// A handshake message: the header followed by a fixed body.
    /// </summary>
    internal abstract class HandshakeMessage : IPCMessage
    {
        protected HandshakeMessage(MessageTypes type) : base(type) { }

        protected abstract int BodySize { get; }
        protected abstract HandshakeHeader NewHeader();
        protected abstract void SerializeBody(byte[] dest, ref int offset);
        protected abstract void ReadBody(byte[] body, HandshakeHeader header);

        public override int SerializedSize
        {
            get { return NewHeader().SerializedSize + BodySize; }
        }

        public override int Serialize(byte[] dest, ref int offset)
        {
            int start = offset;
            HandshakeHeader header = NewHeader();
            header.BodySize = BodySize;
            header.Serialize(dest, ref offset);
            SerializeBody(dest, ref offset);
            return offset - start;
        }

        public override int DeSerialize(byte[] src, ref int offset, bool lazy)
        {
            int start = offset;
            HandshakeHeader header = NewHeader();
            header.DeSerialize(src, ref offset);
            byte[] body = new byte[header.BodySize];
            Buffer.BlockCopy(src, offset, body, 0, body.Length);
            offset += body.Length;
            ReadBody(body, header);
            return offset - start;
        }

        protected void ReadType(HandshakeHeader header)
        {
            _messageType = (MessageTypes)header.Type;
        }
    }

    /// <summary>
    /// Sent by the connecting side: who it is (UserInfo).
    /// </summary>
    internal class HandshakeReqMessage : HandshakeMessage
    {
        public class Header : HandshakeHeader
        {
            public Header(int type) : base(type, false, false) { }
        }

        public UserInfo UserInfo { get; private set; }

        public HandshakeReqMessage() : this(new UserInfo()) { }

        public HandshakeReqMessage(UserInfo userInfo) : base(MessageTypes.IPC_HANDSHAKE_REQ)
        {
            UserInfo = userInfo;
        }

        public void DeserializeBody(byte[] body, Header header)
        {
            ReadBody(body, header);
        }

        protected override int BodySize { get { return UserInfo.SerializedSize; } }
        protected override HandshakeHeader NewHeader() { return new Header((int)MessageType); }
        protected override void SerializeBody(byte[] dest, ref int offset) { UserInfo.Serialize(dest, ref offset); }

        protected override void ReadBody(byte[] body, HandshakeHeader header)
        {
            ReadType(header);
            UserInfo.DeSerialize(body);
        }
    }

    /// <summary>
    /// The accepting side's answer: whether it accepts, and who it is (UserInfo).
    /// </summary>
    internal class HandshakeRspMessage : HandshakeMessage
    {
        public class Header : HandshakeHeader
        {
            public Header(int type, bool acceptConn, bool globalHttpUsage) : base(type, acceptConn, globalHttpUsage) { }

            public bool AcceptConn { get { return FlagA; } }
            public bool GlobalHttpUsage { get { return FlagB; } }
        }

        public UserInfo UserInfo { get; private set; }
        public bool AcceptConn { get; set; }
        public bool GlobalHttpUsage { get; set; }

        public HandshakeRspMessage() : base(MessageTypes.IPC_HANDSHAKE_ACK)
        {
            UserInfo = new UserInfo();
        }

        public void DeserializeBody(byte[] body, Header header)
        {
            ReadBody(body, header);
        }

        protected override int BodySize { get { return UserInfo.SerializedSize; } }
        protected override HandshakeHeader NewHeader() { return new Header((int)MessageType, AcceptConn, GlobalHttpUsage); }
        protected override void SerializeBody(byte[] dest, ref int offset) { UserInfo.Serialize(dest, ref offset); }

        protected override void ReadBody(byte[] body, HandshakeHeader header)
        {
            ReadType(header);
            AcceptConn = ((Header)header).AcceptConn;
            GlobalHttpUsage = ((Header)header).GlobalHttpUsage;
            UserInfo.DeSerialize(body);
        }
    }

    /// <summary>
    /// The accepting side's answer to an ACOM client: the agent GUID it hands out.
    /// </summary>
    internal class ACOMHandshakeRspMessage : HandshakeMessage
    {
        public class Header : HandshakeHeader
        {
            public Header(int type, bool globalHttpUsage) : base(type, globalHttpUsage, false) { }

            public bool GlobalHttpUsage { get { return FlagA; } }
        }

        public long AgentGUID { get; private set; }
        public bool GlobalHttpUsage { get; set; }

        public ACOMHandshakeRspMessage(long agentGUID) : base(MessageTypes.IPC_HANDSHAKE_ACK)
        {
            AgentGUID = agentGUID;
        }

        public void DeserializeBody(byte[] body, Header header)
        {
            ReadBody(body, header);
        }

        protected override int BodySize { get { return sizeof(long); } }
        protected override HandshakeHeader NewHeader() { return new Header((int)MessageType, GlobalHttpUsage); }

        protected override void SerializeBody(byte[] dest, ref int offset)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(AgentGUID), 0, dest, offset, sizeof(long));
            offset += sizeof(long);
        }

        protected override void ReadBody(byte[] body, HandshakeHeader header)
        {
            ReadType(header);
            GlobalHttpUsage = ((Header)header).GlobalHttpUsage;
            AgentGUID = BitConverter.ToInt64(body, 0);
        }
    }
}
