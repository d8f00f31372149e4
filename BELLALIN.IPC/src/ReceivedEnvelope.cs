/*
 * Holds one received message with its sender address, timestamp and socket.
 */
using System;

namespace BELLALIN.IPC
{ 
    public class ReceivedEnvelope
    {
        public IPCAddress senderAddress;
        public DateTime time;
        public FieldsContainerMessage message;
        public IPCSocket socket;
    }
}
