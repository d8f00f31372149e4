/*
 * Supplies equality and hashing for identifier-keyed dictionaries such as
 * InternalMessageHandlerCollection, and leaves equality to CompareTo. Type-wide identifiers hash
 * by message type only, while plain ones combine sender, ID and type, so the two kinds usually
 * fall in different buckets even for the same type.
 */
using System;
using System.Collections.Generic;

namespace BELLALIN.IPC.Common
{
    internal class ReceivedMessageIdentifierComparer : IEqualityComparer<ReceivedMessageIdentifier>
    {
        public bool Equals(ReceivedMessageIdentifier x, ReceivedMessageIdentifier y)
        {
            if (x == null && y == null)
            {
                throw new Exception("Cannot compare null referenced ReceivedMessageIdentifier objects.");
            }

            // One null side gives false, since both x.CompareTo(null) and y.CompareTo(null) return
            // 1.
            if (x != null)
            {
                return x.CompareTo(y) == 0;
            }

            return y.CompareTo(x) == 0;
        }

        public int GetHashCode(ReceivedMessageIdentifier obj)
        {
            if (obj == null)
            {
                throw new Exception("Cannot GetHashCode of null referenced object.");
            }

            int hashCode;

            // if this is one of the special messages that should be handled in a spcial way.
            if (obj is MesssageBasedIdentifier || obj is AddressingNotificationIdentifier)
            {
                hashCode = (int)obj.MessageType;
            }
            else
            {
                // Needs a non-null Sender. The ulong ID is cast to int, keeping its low 32 bits
                // when unchecked; e.g. 0x100000005 contributes 5.
                hashCode = obj.Sender.GetHashCode() ^ (int)obj.MessageId ^ (int)obj.MessageType;
            }

            return hashCode;
        }
    }
}
