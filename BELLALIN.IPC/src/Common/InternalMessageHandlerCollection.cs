/*
 * Maps received-message identifiers to handler actions, with a side index for type-wide handlers.
 * MessageBasedSet keeps, for each MessageTypes value, the one MesssageBasedIdentifier registered
 * for it. The TryAdd overloads write that index first and the dictionary second, and TryGetHandler
 * consults the index before the exact key. Matching inside the dictionary comes from the comparer
 * given to the constructor; with ReceivedMessageIdentifierComparer, type-wide keys hash by message
 * type alone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types;

namespace BELLALIN.IPC.Common
{
    internal class InternalMessageHandlerCollection : ConcurrentDictionary<ReceivedMessageIdentifier, Action<object>>
    {
        public InternalMessageHandlerCollection()
        {
            MessageBasedSet = new ConcurrentDictionary<MessageTypes, MesssageBasedIdentifier>();
        }

        public InternalMessageHandlerCollection(IEqualityComparer<ReceivedMessageIdentifier> comparer)
            : base(comparer)
        {
            MessageBasedSet = new ConcurrentDictionary<MessageTypes, MesssageBasedIdentifier>();
        }

        ConcurrentDictionary<MessageTypes, MesssageBasedIdentifier> MessageBasedSet { get; set; }

        public bool TryAdd(MesssageBasedIdentifier recvID, Action<object> action)
        {
            var ret = false;
            // A second type-wide registration for the same message type returns false without
            // touching the dictionary, whatever its handler.
            if (MessageBasedSet.TryAdd(recvID.MessageType, recvID))
            {
                ret = TryAdd((ReceivedMessageIdentifier) recvID, action);
                IpcLogger.Log(DebugLevelType.HIGH, "InternalMessageHandlerCollection.TryAdd - MesssageBasedIdentifier: {0} - res: {1}", recvID, ret);
            }

            return ret;
        }

        /// <summary>
        /// Chosen at compile time for AddressingNotificationIdentifier arguments; it registers the
        /// same way, under the addressing message type.
        /// </summary>
        public bool TryAdd(AddressingNotificationIdentifier recvID, Action<object> action)
        {
            if (MessageBasedSet.TryAdd(recvID.MessageType, recvID))
            {
                var ret = TryAdd((ReceivedMessageIdentifier) recvID, action);
                IpcLogger.Log(DebugLevelType.HIGH,
                    "InternalMessageHandlerCollection.TryAdd - AddressingNotificationIdentifier: {0} - res: {1}", recvID,
                    ret);
                return ret;
            }

            return false;
        }

        public bool TryGetHandler(ReceivedMessageIdentifier recvID, out Action<object> action)
        {
            action = null;
            // A type-wide registration wins: any identifier of that type, whatever its sender or
            // ID, gets the type-wide handler. The lookup uses the stored key, so its hash matches.
            if (MessageBasedSet.ContainsKey(recvID.MessageType))
            {
                IpcLogger.Log(DebugLevelType.EXTREME, "InternalMessageHandlerCollection.TryGetHandler - {0} - MessageBasedSet", recvID);

                MesssageBasedIdentifier mbi;
                bool ret = MessageBasedSet.TryGetValue(recvID.MessageType, out mbi);
                return ret && TryGetValue(mbi, out action);
            }

            // Otherwise only an exact registration for this identifier is found, as the
            // dictionary's comparer decides.
            if (this.ContainsKey(recvID))
            {
                IpcLogger.Log(DebugLevelType.EXTREME, "InternalMessageHandlerCollection.TryGetHandler - {0} - ReceivedMessageIdentifier", recvID);
                return TryGetValue(recvID, out action);
            }

            return false;
        }
    }
}
