using BELLALIN.Types;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Base of every message written on an IPC connection: the field messages and the handshake
    /// messages.
    /// </summary>
    public abstract class IPCMessage
    {
        protected MessageTypes _messageType;

        protected IPCMessage(MessageTypes type)
        {
            _messageType = type;
        }

        public MessageTypes MessageType
        {
            get { return _messageType; }
        }

        /// <summary>
        /// Messages without an id field report 0.
        /// </summary>
        public virtual ulong MessageId
        {
            get { return 0; }
        }

        public abstract int SerializedSize { get; }

        public abstract int Serialize(byte[] dest, ref int offset);

        public abstract int DeSerialize(byte[] src, ref int offset, bool lazy);
    }
}
