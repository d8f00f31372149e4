using System;
using System.Net.Sockets;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Settings of one IPCSocket. Timeouts are in milliseconds; LocalIdentity must be an
    /// application address.
    /// </summary>
    public class IPCConfiguration
    {
        public IPCAddress LocalIdentity { get; set; }
        public IPCInitLevel InitLevel { get; set; } = IPCInitLevel.IPCInitialService;

        /// <summary>
        /// The CFM registered with when InitLevel has IPCRegister.
        /// </summary>
        public string CfmHostname { get; set; } = "localhost";
        public int CfmPort { get; set; }

        /// <summary>
        /// Host to bind (null: this computer's name; "0.0.0.0": any address) and the port to bind
        /// when the directory holds no entry for LocalIdentity.
        /// </summary>
        public string LocalHostname { get; set; }
        public int LocalPortToBind { get; set; }
        public AddressFamily AddressFamily { get; set; } = AddressFamily.InterNetwork;

        public int ConnectTimeout { get; set; } = 30000;
        public int BindTimeout { get; set; } = 30000;
        public int AcceptTimeout { get; set; } = 30000;

        /// <summary>
        /// In auto read mode every received message goes to Sink on the callback thread and Read
        /// may not be called.
        /// </summary>
        public bool AutoReadMode { get; set; }
        public Action<ReceivedEnvelope> Sink { get; set; }

        public int MaxIncomingQueueSize { get; set; } = 10000;
        public int MaxOutgoingQueueSize { get; set; } = 10000;

        /// <summary>
        /// A client asks for addresses with instance 0 instead of its own.
        /// </summary>
        public bool IsClient { get; set; }
        public bool LazyParsing { get; set; }
        public bool IsEncrypted { get; set; }
        public bool AppThreadPoolIsolation { get; set; }

        public void Dump(string prefix)
        {
            IpcLogger.Log(DebugLevelType.INFO,
                "{0} LocalIdentity={1}, InitLevel={2}, Cfm={3}:{4}, Local={5}:{6}, AddressFamily={7}, Timeouts(connect/bind/accept)={8}/{9}/{10}, AutoReadMode={11}, MaxQueues(in/out)={12}/{13}, IsClient={14}, LazyParsing={15}, IsEncrypted={16}",
                prefix, LocalIdentity, InitLevel, CfmHostname, CfmPort, LocalHostname, LocalPortToBind, AddressFamily,
                ConnectTimeout, BindTimeout, AcceptTimeout, AutoReadMode, MaxIncomingQueueSize, MaxOutgoingQueueSize,
                IsClient, LazyParsing, IsEncrypted);
        }
    }
}

