// Stand-in for the CFM, the configuration manager and IPC enumerator server of the larger product
// (not in this repository). It listens as ENUMERATOR_APP through an IPCSocket, so the IPC
// handshake is the library's own, and answers each addressing request from its own table of
// service locations: the whole table when the request names the CFM itself (registration), else
// the entries of the requested type and instance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELLALIN.IPC;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace Stubs.CFM
{
    public class CfmStandIn : IDisposable
    {
        private class Location
        {
            public string Hostname;
            public int Port;
        }

        private readonly Dictionary<IPCAddress, Location> _table = new Dictionary<IPCAddress, Location>();
        private readonly IPCSocket _socket;

        public IPCAddress Address { get; private set; }

        public CfmStandIn(string hostname, int port, long instanceId = 1)
        {
            Address = new IPCAddress(ApplicationTypes.ENUMERATOR_APP, instanceId);
            _socket = new IPCSocket(new IPCConfiguration
            {
                LocalIdentity = Address,
                InitLevel = IPCInitLevel.IPCListen,
                LocalHostname = hostname,
                LocalPortToBind = port,
                AutoReadMode = true,
                Sink = OnMessage
            });
        }

        public void Add(IPCAddress address, string hostname, int port)
        {
            lock (_table)
                _table[address] = new Location { Hostname = hostname, Port = port };
        }

        public void Start()
        {
            _socket.Start();
        }

        public void Dispose()
        {
            _socket.ShutDown();
        }

        private void OnMessage(ReceivedEnvelope envelope)
        {
            FieldsContainerMessage req = envelope.message;
            if (req.MessageType != MessageTypes.INTERNAL_IPC_ADDRESSING_REQ)
                return;

            var name = req.GetFirst(IpcApplicationName._fid) as StringField;
            var instance = req.GetFirst(IpcApplicationInstance._fid) as UInt32Field;
            ApplicationTypes type = ApplicationTypesHandler.GetApplicationTypeByServiceName(name?.Value);

            var rsp = new FieldsContainerMessage(MessageTypes.INTERNAL_IPC_ADDRESSING_RSP)
                .Append(new IpcMessageId(req.MessageId));
            lock (_table)
            {
                bool self = type == Address.AppType && instance != null && instance.Value == Address.InstanceId;
                foreach (var entry in _table.Where(e => self || (e.Key.AppType == type && (instance == null || instance.Value == 0 || e.Key.InstanceId == instance.Value))))
                {
                    rsp.Append(new EmbeddedMessageField(self ? FID.IPC_DUMP_SERVICES : FID.DS_RESOLVED_IPC_ADDRESS, Entry(entry.Key, entry.Value)));
                }
            }
            _socket.Send(rsp, envelope.senderAddress);
        }

        private static FieldsContainerMessage Entry(IPCAddress address, Location location)
        {
            IPAddress ip;
            uint ipValue = IPAddress.TryParse(location.Hostname, out ip) ? BitConverter.ToUInt32(ip.GetAddressBytes(), 0) : 0;
            return new FieldsContainerMessage(MessageTypes.NONE)
                .Append(new IpcRegisteredAddress(address))
                .Append(new IpcApplicationIpAddress(ipValue))
                .Append(new IpcApplicationIpPort((uint)location.Port))
                .Append(new IpcAddressNameport(location.Hostname))
                .Append(new IpcApplicationActive(1u));
        }
    }
}
