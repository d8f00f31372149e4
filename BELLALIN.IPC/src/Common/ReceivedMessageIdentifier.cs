/*
 * Defines the key that links a received message to its handler: message type, sender and message
 * ID. A MesssageBasedIdentifier subclass matches on type alone. CompareTo reports only equality
 * and is what ReceivedMessageIdentifierComparer uses; Equals lets a type-wide identifier on either
 * side decide the match.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Common
{
    internal class ReceivedMessageIdentifier : System.IComparable<ReceivedMessageIdentifier>
    {
        public MessageTypes MessageType { get; set; }
        public IPCAddress Sender { get; set; }
        public ulong MessageId { get; set; }

        /// <summary>
        /// Not an ordering: null gives 1, a match gives 0 and anything else gives -1, so it cannot
        /// sort identifiers.
        /// </summary>
        public int CompareTo(ReceivedMessageIdentifier other)
        {
            if ( other == null )
            {
                return 1;
            }

            if ( Equals(other) )
            {
                return 0;
            }

            return -1;
        }

        protected virtual bool Equals(ReceivedMessageIdentifier other)
        {
            // Handing the comparison to the type-wide side makes matching symmetric: [T, id 5,
            // from A] equals a MesssageBasedIdentifier for T whichever side is asked.
            if(other is MesssageBasedIdentifier)
            {
                return (other as MesssageBasedIdentifier).Equals(this);
            }

            return MessageType == other.MessageType
                && Sender == other.Sender
                && MessageId == other.MessageId;
        }

        public override string ToString()
        {
            return string.Format("[msgType: {0}, msgID: 0x{1:x16}, from: {2}]", MessageType, MessageId, Sender);
        }
    }

    internal class MesssageBasedIdentifier : ReceivedMessageIdentifier
    {
        public MesssageBasedIdentifier(MessageTypes msgType)
        {
            MessageType = msgType;
        }

        /// <summary>
        /// Sender and MessageId are ignored, so one such key stands for every message of its type.
        /// </summary>
        protected override bool Equals(ReceivedMessageIdentifier other)
        {
            return MessageType == other.MessageType;
        }

        public override string ToString()
        {
            if (Sender != null)
            {
                return base.ToString();
            }

            return string.Format("[msgType: {0}]", MessageType);
        }
    }
}
