/*
 * Runs one IPC endpoint whose main loop, started by Run, handles all connection and message state.
 * Application requests (bind, connect, send, read, disconnect, shutdown) and callbacks from
 * network tasks are both handled there; the Async* methods wrap the callbacks as unstarted Tasks
 * and post them to the loop. Live connections sit in a dictionary keyed by remote IPC address
 * under a lock, and each connection or acceptor runs its own long-running task whose end is posted
 * back to the loop for cleanup. Incoming envelopes are queued, then either go to internal handlers
 * (user commands, addressing notifications, addressing responses) or reach the application through
 * the sink in auto-read mode or through pending read requests otherwise. Sending to an application
 * address the services directory does not know first sends an addressing request to a connected
 * peer and connects once the response fills the directory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.Contracts;
using BELLALIN.IPC.Fields;
using BELLALIN.IPC.Common;
using BELLALIN.IPC.Probing;
using System.Net.Sockets;
using System.Net;
using BELLALIN.IPC.DataTypes;
using BELLALIN.Types;
using BELLALIN.Types.CFS;
using BELLALIN.Types.Performance;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC
{
    public class IPCSocket : AsyncSocket
    {
        /// <summary>
        /// Shared by all instances; each constructor takes the current value for its own ordinal,
        /// so the cached ToString text, such as IPCSocket_0(...) and then IPCSocket_1(...), tells
        /// sockets apart in logs.
        /// </summary>
        private static volatile int _counter = 0;
        /// <summary>
        /// Process-wide source of addressing-request message ids, starting at 1 and
        /// post-incremented by ConstructAddressingRequest, so requests from different sockets in
        /// one process do not share an id.
        /// </summary>
        private static UInt64 addrMsgId = 1;
        private int MyCounter { get; set; }

        private ServicesDirectory _directory;
        public override ServicesDirectory Directory { get { return this._directory; } }

        private Object syncConnectionsLock;
        /// <summary>
        /// Keyed by remote IPC address. One connection may sit under several keys, such as a
        /// default application address and its resolved address, so the removal code compares the
        /// stored object before deleting.
        /// </summary>
        private Dictionary<IPCAddress, IPCConnection> Connections;  // synchronized
        private LinkedList<ReceivedEnvelope> IncomingNetworkMessagesQueue { get; set; }  // NOT synchronized
        public IPCAddress LocalIpcAddress { get; private set; }

        /// <summary>
        /// Null until the first MT_BIND succeeds in creating it; any later bind request is rejected
        /// while it is set.
        /// </summary>
        private IPCAcceptor Acceptor { get; set; }  // sync not needed 

        //-------------------------------
        // handling network messages 
        private LinkedList<IPCReadReq> PendingReadRequestsList { get; set; }  // NOT synchronized - once the sock is bind read connections are only arriving from async messages.
        /// <summary>
        /// Holds received envelopes in arrival order until ProcessIncomingMessagesQueue dispatches
        /// them. The head is the envelope being dispatched, which ForwardMessage reads, so it is
        /// removed only after its handler has run.
        /// </summary>
        private LinkedList<ReceivedEnvelope> PendingNetworkMessagesList { get; set; }  // NOT synchronized  - once the sock is bind read connections are only arriving from async messages.
        /// <summary>
        /// Maps message identifiers to internal callbacks; a match diverts a received message away
        /// from the application.
        /// </summary>
        private InternalMessageHandlerCollection ReceivedMessagesHandler {get;set;}
        //-------------------------------

        private String MyToString { get; set; }
        private Object syncTasksLock;
        /// <summary>
        /// Maps each running connection or acceptor task to its owner (a connection or a name
        /// string) for logging. Its count keeps Run looping after shutdown is flagged while
        /// teardown callbacks are still pending.
        /// </summary>
        private Dictionary<Task, Object> Tasks { get; set; }

        public bool IsRegistered { get; internal set; }

        internal UserCommands InternalProbing { get; set; }

        /// Desktop CTOR 

        public IPCSocket(IPCConfiguration conf)
            : base(conf)
        {            
            // Takes this instance's ordinal before the shared counter moves on.
            MyCounter = _counter++;
            syncTasksLock = new Object();
            Tasks = new Dictionary<Task, Object>();
            syncConnectionsLock = new Object();
            Connections = new Dictionary<IPCAddress, IPCConnection>();
            IncomingNetworkMessagesQueue = new LinkedList<ReceivedEnvelope>();
            PendingReadRequestsList = new LinkedList<IPCReadReq>();
            PendingNetworkMessagesList = new LinkedList<ReceivedEnvelope>();
            ReceivedMessagesHandler = new InternalMessageHandlerCollection(new ReceivedMessageIdentifierComparer());            
            this._directory = new ServicesDirectory();
            this.InternalProbing = new UserCommands();
            this.LocalIpcAddress = Conf.LocalIdentity;

            // The identity check runs after every collection is built and before anything is
            // logged or registered; a local identity that is not APP_ADDR aborts construction with
            // IPCException.
            if (conf.LocalIdentity.AddrType != AddrType.APP_ADDR)
            {
                throw new IPCException("The source address must be of APP_ADDR type");
            }

            // Must follow the LocalIpcAddress assignment because the cached text embeds that
            // address; it is computed once, so later changes to the address do not appear in logs.
            SetToString();
            Conf.Dump(this.ToString() + "IPCSocket:IPCSocket - CONF:");
            // Probing commands and the two internal message handlers are registered before Start
            // can open any connection, so the first incoming user command or notification already
            // finds its handler.
            SetInternalProbbingCommands();
            SetInternalMessageHandlers();
        }

        private void SetToString()
        {
            MyToString = "IPCSocket_" + MyCounter.ToString() + "(" + (LocalIpcAddress != null ? LocalIpcAddress.ToString() : "") + ")";
        }
        public override String ToString()
        {
            return MyToString;
        }

        /// <summary>
        /// Removes and cancels the connection under address inside one lock, so no other thread can
        /// fetch it between removal and cancel; logging happens after the lock is released. Only
        /// the entry under this exact key goes, and other keys that point to the same connection
        /// remain.
        /// </summary>
        public void CloseConnectionSocket(IPCAddress address)
        {
            String addrString;
            lock (this.syncConnectionsLock)
            {
                IPCConnection removed = RemoveConnection(address);
                if (removed != null)
                {
                    addrString = removed.ToString();
                    removed.Cancel(null);
                }
                else
                {
                    addrString = address.ToString();
                }
            }
            IpcLogger.Log(DebugLevelType.INFO, "{0}:CloseConnectionSocket - socket was closed for {1}", this, addrString);
        }

        public String DumpConnectionsList()
        {
            var sb = new StringBuilder();
            lock (this.syncConnectionsLock)
            {
                // Writes one line per dictionary entry, so a connection stored under two addresses
                // is listed twice; each line ends with a bracketed close-connection entry carrying
                // the key's AppType and InstanceId, and socket state is read while the lock is
                // held.
                Connections.ForEach(x => 
                {
                    var c = x.Value;
                    String str = String.Format("{0} - {1} - {2} (IsServer: {3} - Connected: {4}) - [[Close Connection|ipcc {5},{6}]]\n", 
                        c, 
                        x.Key.ToString(), 
                        c.RemoteIpAddress,
                        c.IsServer,
                        c.NetSocket.Connected,
                        x.Key.AppType,
                        x.Key.InstanceId);
                    sb.Append(str);
                });
            }
            return sb.ToString();
        }
        private void DumpStatus()
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:DumpStatus - +++ Active Connections +++", this);
            lock (this.syncConnectionsLock)
            {
                // Reads keys and values inside the lock so the table cannot change mid-dump; the
                // dump is logged on every keep-alive timeout and around each address resolution.
                foreach (IPCAddress remoteAddr in Connections.Keys)
                {
                    IPCConnection conn = Connections[remoteAddr];
                    IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:DumpStatus - remote:{1}, conn:{2}, server:{3} socket:{4}", this, remoteAddr, conn, conn.IsServer, conn.RemoteIpAddress);
                }
            }
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:DumpStatus - -------------------------", this);
        }

        /// <summary>
        /// ContainsKey and the indexer run under one lock so the entry cannot vanish between them;
        /// conn is null whenever false is returned.
        /// </summary>
        private bool TryGetConnection(IPCAddress addr, out IPCConnection conn)
        {
            conn = null;
            lock (this.syncConnectionsLock)
            {
                if (Connections.ContainsKey(addr))
                {
                    conn = Connections[addr];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cancels every stored connection under the lock and swallows exceptions, so one failing
        /// cancel does not stop the rest; the entries themselves are not removed here.
        /// </summary>
        private void CancelAllConnections()
        {
            IpcLogger.Log(DebugLevelType.INFO, "{0}:CancelAllConnections", this);
            lock (this.syncConnectionsLock)
            {
                Connections.ForEach(c =>
                {
                    try
                    {
                        c.Value.Cancel(null);
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// A null task or owner is ignored, which covers InitAcceptorTask passing a task that was
        /// never assigned; an entry already stored for the task is overwritten.
        /// </summary>
        private void AddTask(Task t, Object o)
        {
            if (t == null || o == null)
                return;
            lock (this.syncTasksLock)
            {
                IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AddTask - task: {1} - object: {2}", this, t.Id, o.ToString());
                Tasks[t] = o;
            }
        }
        /// <summary>
        /// Called from the error handlers once a tracked task ends; an unknown task is only logged
        /// as an error.
        /// </summary>
        private void RemoveTask(Task t)
        {
            if (t == null)
                return;
            lock (this.syncTasksLock)
            {
                if (Tasks.ContainsKey(t))
                {
                    Object o = Tasks[t];
                    IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:RemoveTask - task: {1} - object: {2}", this, t.Id, o.ToString());
                    Tasks.Remove(t);
                }
                else
                {
                    IpcLogger.Log(DebugLevelType.ERROR, "{0}:RemoveTask - task: {1} not exist", this, t.Id);
                }
            }
        }
        /// <summary>
        /// Read under the tasks lock because connection and acceptor tasks are added and removed
        /// from the main loop while Run checks the count.
        /// </summary>
        private int TasksCount()
        {
            lock (this.syncTasksLock)
                return Tasks.Count;
        }
        // Connection list manipulation
        
        private void AddConnection(IPCAddress addr, IPCConnection conn)
        {
            // Overwrites any connection already stored under addr, so a caller that must keep the
            // previous connection, such as UponRemoteAddressResolved, removes and handles it
            // first.
            lock (this.syncConnectionsLock)
            {
                IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AddConnection - remoteAddress: {1} - connection: {2}", this, addr, conn);
                Connections[addr] = conn;
            }
        }
        /// <summary>
        /// Deletes the entry only while the dictionary still maps the connection's own remote
        /// address to this very object. A late failure of an old connection therefore leaves a
        /// newer one under the same key in place. TryGetConnection takes the same lock again, which
        /// Monitor allows on the same thread.
        /// </summary>
        private void RemoveConnection(IPCConnection conn)
        {
            lock (this.syncConnectionsLock)
            {
                IPCAddress addr = conn.RemoteIpcAddress;
                IPCConnection c;
                if (TryGetConnection(addr, out c) && c == conn)
                {
                    IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:RemoveConnection(conn) - remoteAddress: {1} - connection: {2}", this, addr, c);
                    Connections.Remove(addr);
                }
            }
        }
        /// <summary>
        /// Returns the removed connection, or null if addr had no entry, without cancelling it;
        /// callers decide whether to cancel it or move its pending sends.
        /// </summary>
        private IPCConnection RemoveConnection(IPCAddress addr)
        {
            lock (this.syncConnectionsLock)
            {
                if (Connections.ContainsKey(addr))
                {
                    IPCConnection c = Connections[addr];
                    IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:RemoveConnection(addr) - remoteAddress: {1} - connection: {2}", this, addr, c);
                    Connections.Remove(addr);
                    return c;
                }
                return null;
            }
        }

        // Main socket thread 
        protected override void Run()
        {
            // The loop must run on the socket's own thread; each Upon* handler repeats this check
            // with true.
            CheckThread(true, null);
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Run - started.", this);
            // Moving average over 1000 samples of request handling time, reported in the periodic
            // debug line.
            MovingAverage averageDuration = new MovingAverage(1000);
            DateTime t0 = DateTime.Now;
            try
            {
                // Keeps looping until shutdown is flagged, and afterwards only while internal
                // messages are queued and tracked tasks remain, so connection and acceptor
                // teardown callbacks can still run.
                while (!ShutDownFlag || (InternalRequestsQueue.Count > 0 && TasksCount() > 0))
                {
                    BlockingCollection<WorkerThreadMsg>[] queues = { ApplicationRequestsQueue, InternalRequestsQueue };
                    WorkerThreadMsg item = null;
                    // Waits up to 5000 ms on the application queue (index 0) and the internal
                    // queue (index 1); -1 means nothing was taken in that time, which only logs a
                    // keep-alive and the connection table.
                    int index = BlockingCollection<WorkerThreadMsg>.TryTakeFromAny(queues, out item, 5000);
                    if(index == -1)
                    {
                        IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:Run - Keep Alive", this );
                        DumpStatus();
                        continue;
                    }
                    // When the item came from the internal queue, every waiting application
                    // request is handled first and the internal item last; an item from the
                    // application queue is handled straight away.
                    while (index == 1 && ApplicationRequestsQueue.Count > 0)
                    {
                        WorkerThreadMsg msg = ApplicationRequestsQueue.Take();
                        averageDuration.StartTimeSample();
                        UponApplicationMessage(msg);
                        averageDuration.EndTimeSample();
                    }
                    averageDuration.StartTimeSample();
                    // A null item still reaches UponApplicationMessage, which treats it as a
                    // shutdown request.
                    UponApplicationMessage(item);
                    averageDuration.EndTimeSample();
                    // Logs the average when NumOfSamples modulo 1024 equals 1, for example at 1,
                    // 1025 and 2049 samples.
                    if ((averageDuration.NumOfSamples % 1024) == 1)
                    {
                        TimeSpan ts = DateTime.Now - t0;
                        IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Run - Application Request Avg: {1} [sec] - startTime: {2} - upTime: {3}", this, averageDuration.Avg / 1000.0, t0.ToString("MMM dd HH:mm:ss.fff"), ts);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop for good; it is logged and the thread exits through
                // finally.
                IpcLogger.Log(DebugLevelType.ERROR, "{0}:Run ### Error in main loop.", this);
                IpcLogger.WriteException(String.Format("{0}:Run", this), e);
            }
            finally
            {
                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Run - exiting.", this);
            }
        }

        /// <summary>
        /// Init runs first. Then, following the InitLevel flags, the socket registers by connecting
        /// to the CFM at the configured host and port, whose returned address becomes the result
        /// (null when that flag is off), and starts listening. Auto-read mode needs a sink and
        /// starts the self-renewing read chain. Any failure shuts the socket down and rethrows the
        /// original exception.
        /// </summary>
        public IPCAddress Start()
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:Start", this);
            try
            {
                Init();
                IPCAddress registeredIpcAddress = null;

                //-------------------------------
                // Request Registration from the CFM of this computer 
                if((Conf.InitLevel & IPCInitLevel.IPCRegister) != 0)
                {
                    IPCAddress cfmRegisterAddr = new IPCAddress(Conf.CfmHostname, Conf.CfmPort);
                    registeredIpcAddress = Connect(cfmRegisterAddr, Conf.ConnectTimeout);
                }
                //-------------------------------

                if((Conf.InitLevel & IPCInitLevel.IPCListen) != 0)
                {
                    Bind(Conf.BindTimeout);
                }

                if (Conf.AutoReadMode)
                {
                    if (Conf.Sink == null)
                        throw new InvalidOperationException("Sink not set in auto mode");
                       // Starts one outstanding read; AutoReadCallback starts the next one after
                       // each completion.
                       __BeginRead((iar) => AutoReadCallback(iar), null);
                   
                }
                return registeredIpcAddress;
            }
            catch (Exception e)
            {
                IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:Start - Error occurred. Exception:{1}", this, e.Message);
                ShutDown(true);
                throw;
            }
        }

        /// <summary>
        /// Ends the finished read and hands its envelope to the sink. Exceptions from EndRead or
        /// the sink are swallowed so the next read is still started, keeping one read in flight.
        /// </summary>
        private void AutoReadCallback(IAsyncResult ar)
        {
            try
            {
                ReceivedEnvelope envelope = EndRead(ar);
                Conf.Sink(envelope);
            }
            catch
            {
            }
            __BeginRead(new AsyncCallback(AutoReadCallback), null);
        }

        /// <summary>
        /// Runs on the main thread. Disposes the acceptor and ignores any error, cancels every
        /// connection, then completes each queued read request with a shutdown result before the
        /// base cleanup.
        /// </summary>
        protected override void Destroy()
        {
            IpcLogger.Log(DebugLevelType.INFO, "{0}:Destroy - PendingReadRequestsList.Count: {1}", this, PendingReadRequestsList.Count);
            CheckThread(true, null);
            try
            {
                if (Acceptor != null)
                    Acceptor.Dispose();
            }
            catch
            {
            }
            CancelAllConnections();
            foreach (IPCReadReq readReq in PendingReadRequestsList)
            {
                readReq.CompleteShutdownIo();
            }
            base.Destroy();
        }

        // only use append dstAddr is null or explicitly set to any app
        internal void DoAddressingRequest(IPCAddress dstAddr=null, IPCSendReq appReq=null, Action completionAction=null)  
        {
            // With no destination given, picks the first connected non-default AnyApp peer; if
            // there is none, FirstOrDefault yields a default pair whose Key is null, so dstAddr
            // stays null.
            if (dstAddr == null)
            {
                lock (this.syncConnectionsLock)
                {
                    dstAddr = Connections.Where(x => x.Key.AppType == ApplicationTypes.AnyApp
                                                     && x.Key.IsDefaultAppAddress == false).FirstOrDefault().Key;
                }
            }

            // The callback runs later, when the response arrives. It stores the resolved
            // locations, then, if a send request is waiting, fails it when the directory still
            // lacks dstAddr or opens a new connection, queuing the request before the connection
            // task starts. completionAction runs in both cases.
            bool sent = DoAddressingRequest(dstAddr, (msg) =>
            {
                UpdateAddressingInfo(msg);
                if (appReq != null)
                {
                    if (Directory.getNonResolvedAddress(dstAddr) == null)
                    {
                        IpcLogger.Log(DebugLevelType.ERROR, "{0}:DoAddressingRequest(RSP) - unknown address: {1}", this, dstAddr);
                        appReq.CompleteIoErr(new IPCException("unknown address: " + dstAddr?.ToString()), false);
                    }
                    else
                    {
                        IPCConnection conn = new IPCConnection(this, dstAddr);
                        IpcLogger.Log(DebugLevelType.DEBUG, "{0}:DoAddressingRequest(RSP) - after addressing resolving - InitConnectionTask - connection:{1} ", this, conn);
                        conn.PostSendRequest(appReq);
                        InitConnectionTask(conn);
                    }
                }
                completionAction?.Invoke();
            }
            );
            // No connected AnyApp peer took the request, so no response will complete it.
            if (!sent)
            {
                // Both calls are null-conditional, so a probing call without a send request or
                // action simply returns; otherwise the waiting request fails and the caller's
                // action still runs.
                appReq?.CompleteIoErr(new IPCException("no peer to resolve address: " + dstAddr?.ToString()), false);
                completionAction?.Invoke();
            }
        }

        /// <summary>
        /// Tries connected non-default AnyApp peers in dictionary order and sends one addressing
        /// request to the first peer whose attempt does not throw, returning true. A throwing peer
        /// is skipped, and false means no peer was usable. The snapshot is taken under the lock and
        /// the sends happen outside it.
        /// </summary>
        private bool DoAddressingRequest(IPCAddress remoteIpcAddress, Action<FieldsContainerMessage> addressingArrivedAction)
        {
            List<KeyValuePair<IPCAddress, IPCConnection>> desktopApps;
            lock (this.syncConnectionsLock)
            {
                desktopApps = Connections.Where(x => x.Key.AppType == ApplicationTypes.AnyApp 
                                                     && x.Key.IsDefaultAppAddress == false).ToList();
            }
            foreach (var app in desktopApps)
            {
                try
                {
                    IPCConnection conn = app.Value;
                    IPCAddress desktopAppAddr = app.Key;
                    // Each attempt builds a fresh request, so a skipped peer still uses up a
                    // message id.
                    FieldsContainerMessage addressingReq = ConstructAddressingRequest(remoteIpcAddress);
                    SendParams sendParams = new SendParams() { ipcDst = desktopAppAddr, msg = addressingReq };
                    IPCSendReq sendReq = new IPCSendReq(this, sendParams);
                    // The response is expected from the same peer, with the same message id and
                    // the RSP type; incoming messages are matched against this identifier through
                    // the handler collection's comparer.
                    ReceivedMessageIdentifier recvID = new ReceivedMessageIdentifier()
                    {
                        MessageId = addressingReq.MessageId,
                        MessageType = MessageTypes.INTERNAL_IPC_ADDRESSING_RSP,
                        Sender = desktopAppAddr
                    };
                    // The handler unregisters itself before calling addressingArrivedAction, so a
                    // later message with the same identifier finds no handler. A failed
                    // registration is only logged, and the request is still sent.
                    if (!ReceivedMessagesHandler.TryAdd(recvID, (obj =>
                    {
                        FieldsContainerMessage fcmResponse = obj as FieldsContainerMessage;
                        if (fcmResponse == null)
                            return;
                        IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:DoAddressingRequest - {1}", this, fcmResponse.MessageType);
                        Action<object> removedHandler;
                        if (!ReceivedMessagesHandler.TryRemove(recvID, out removedHandler))
                        {
                            IpcLogger.Log(DebugLevelType.WARNING, "{0}:DoAddressingRequest - failed to unregister {1}", this, recvID);
                        }
                        addressingArrivedAction?.Invoke(fcmResponse);
                    })))
                    {
                        IpcLogger.Log(DebugLevelType.WARNING, "{0}:DoAddressingRequest - failed to register {1}", this, recvID);
                    }
                    conn.PostSendRequest(sendReq);
                    IpcLogger.DumpAsXml(addressingReq, desktopAppAddr, String.Format("{0}:DoAddressingRequest", this), false); 
                    return true;
                }
                catch (Exception ex)
                {
                    continue;
                }
            }
            return false;
        }

        // deals only addressing responses  
        private void UpdateAddressingInfo(FieldsContainerMessage addrRsp)
        {
            // Each DS_RESOLVED_IPC_ADDRESS field holds an embedded message that describes one
            // service; a missing field list is treated as empty.
            IpcLogger.DumpAsXml(addrRsp, addrRsp.Sender, String.Format("{0}:UpdateAddressingInfo", this)); 

            foreach (var entryField in addrRsp[FID.DS_RESOLVED_IPC_ADDRESS] ?? new LinkedList<AbstractField>())
            {
                EmbeddedMessageField f = new EmbeddedMessageField(entryField);
                IPCAddress addr = null;
                try
                {
                    // Entries without a registered address or without a name are skipped; an
                    // exception on one entry is logged and the loop moves on to the next.
                    addr = IpcRegisteredAddress.GetValueFromMessage(f.Value);
                    if (addr == null)
                        continue;
                    // The IP is carried as a number and turned into an IPv4 address through the
                    // IPAddress(long) constructor.
                    IPAddress ip = new System.Net.IPAddress((Int64)IpcApplicationIpAddress.GetValueFromMessage(f.Value));
                    UInt32 port = IpcApplicationIpPort.GetValueFromMessage(f.Value);
                    String name = IpcAddressNameport.GetValueFromMessage(f.Value);
                    Boolean active = IpcApplicationActive.GetValueFromMessage(f.Value) == 1;

                    if (String.IsNullOrEmpty(name))
                        continue;
                    
                    // Stores name, port and active state under the registered address; MT_SEND
                    // consults this directory before opening a connection to an application
                    // address.
                    Directory.storeServiceLocation(addr, name, (int)port, active);
                    IpcLogger.Log(DebugLevelType.INFO, "{0}:UpdateAddressingInfo - stored service location - {1} --> {2}:{3} (active={4})", this, addr, name, port, active);
                }
                catch (Exception ex)
                {
                    IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UpdateAddressingInfo - Error reading service information {1} ", ex, addr);
                }
            }
        }

        /// <summary>
        /// Builds INTERNAL_IPC_ADDRESSING_REQ naming the wanted service by friendly name and
        /// instance, marking the requester as a service and carrying this socket's address as
        /// source. The destination server id is 0 for clients and this socket's own instance
        /// otherwise. The IpcMessageId field takes the post-incremented shared counter, so the
        /// first request in a process carries 1.
        /// </summary>
        internal FieldsContainerMessage ConstructAddressingRequest(IPCAddress address)
        {
            FieldsContainerMessage addrReq = new FieldsContainerMessage(MessageTypes.INTERNAL_IPC_ADDRESSING_REQ);
            long instanceId = Conf.IsClient ? 0 : LocalIpcAddress.InstanceId;

            addrReq
                .Append(new IpcApplicationName(address.FriendlyName))
                .Append(new IpcApplicationInstance((uint)address.InstanceId))
                .Append(new PresenceField(FID.INTERNAL_REQUESTER_IS_A_SERVICE))
                .Append(new AddressField(FID.SOURCE_ADDRESS, LocalIpcAddress))
                .Append(new DestinationServerID((uint)instanceId))
                .Append(new IpcMessageId(addrMsgId++))
                ;
            return addrReq;
        }

        // put a messages onto mainloop 

        // async task signaled when error occurred on Acceptor
        private async void AsyncUponAcceptorError(Task signaledTask)
        {
            // The task is created unstarted and posted to the main loop. CheckThread(false) here
            // and CheckThread(true) in UponAcceptorError keep the two halves on their respective
            // threads.
            Task t = new Task(() => UponAcceptorError(signaledTask));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AsyncUponAcceptorError tid:{1}", this, t.Id);

            CheckThread(false, "AsyncUponAcceptorError");
            PostMessage(t, true);
            // Resumes only after the main loop has run the task.
            await t;
        }

        // actual work will occur on the main loop
        private void UponAcceptorError(Task signaledTask)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponAcceptorError", this);

            CheckThread(true, null);
            RemoveTask(signaledTask);
            // Losing the listener shuts the whole socket down unless a shutdown is already under
            // way.
            if (!ShutDownFlag)
            {
                ShutDown(false);
            }
        }

        //PURPOSE: Init an outgoing connection - async call then blocking wait to async (init will take time)
        private void InitConnectionTask(IPCConnection conn)
        {
            // conn.AsyncMainLoop is started from a long-running pool thread. The event is set once
            // it has returned its Task, not when that Task finishes. The continuation reports the
            // Task's end, for any reason, to AsyncUponConnectionError.
            CheckThread(true, null);
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:InitConnectionTask(1) - {1}", this, conn);
            AutoResetEvent connectSync = new AutoResetEvent(false);
            
            Task connectAsyncTask = null;
            Task.Factory.StartNew(() =>
            {
                connectAsyncTask = conn.AsyncMainLoop();
                connectAsyncTask.ContinueWith((a) => { AsyncUponConnectionError(a, conn); });
                connectSync.Set();
            }, CancellationToken.None, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            Boolean success = false;
            // Blocks the main loop for up to ConnectTimeout waiting for that hand-off; only then
            // is the connection stored under its RemoteIpcAddress and its task tracked, and on
            // timeout neither is recorded.
            if(success = connectSync.WaitOne(Conf.ConnectTimeout))
            {
                AddConnection(conn.RemoteIpcAddress, conn);
                AddTask(connectAsyncTask, conn);
            }
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:InitConnectionTask(2) - {1}", this, success);
        }
        //PURPOSE: Init listener async task. 
        private void InitAcceptorTask()
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:InitAcceptorTask(1)", this);
            AutoResetEvent acceptSync = new AutoResetEvent(false);

            Task acceptorAsyncTask = null;
            Task.Factory.StartNew(() =>
            {
                acceptorAsyncTask = Acceptor.AsyncAcceptLoop();
                acceptorAsyncTask.ContinueWith(AsyncUponAcceptorError);
                acceptSync.Set();
            }, CancellationToken.None, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
            // Unlike InitConnectionTask, the task is tracked whatever the wait returned; if the
            // hand-off did not happen in time, acceptorAsyncTask may still be null, and AddTask
            // ignores it.
            Boolean success = acceptSync.WaitOne(Conf.AcceptTimeout);
            AddTask(acceptorAsyncTask, String.Format("{0}_Acceptor", this));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:InitAcceptorTask(2) - {1}", this, success);
        }

        // PURPOSE: Mark a task that a network related error occurred 
        // task signaled when error occurred on connected socket       
        private async void AsyncUponConnectionError(Task signaledTask, IPCConnection c)
        {
            Task t = new Task(() => UponConnectionError(signaledTask, c));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AsyncUponConnectionError tid:{1} - socketStatus:{2} - connection: {3}", this, t.Id, State, c);

            // Once the socket is closed, nothing is posted, and the connection's queued sends and
            // any disconnect request are left untouched.
            if (State == STATE.CLOSE)
            {
                return;
            }

            CheckThread(false, "AsyncUponConnectionError");
            PostMessage(t, true);
            await t;
            
            // Runs after the main loop has taken the connection out of the table: remaining queued
            // send requests are drained and a pending disconnect request, if any, is completed.
            c.DrainSendRequestsQueue();
            if (c.DisconnectReq != null)
            {
                c.DisconnectReq.CompleteIo();
            }
        }

        private void UponConnectionError(Task signaledTask, IPCConnection badConnection)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponConnectionError - cnx:{1}, cnx-task-status:{2}", this, badConnection, signaledTask.Status);
            CheckThread(true, null);
            // Drops the entry under the connection's own address only if it still points to this
            // connection.
            RemoveConnection(badConnection);
            // The per-type default key uses -1 for its last two parts. If that key pointed to the
            // failed connection, it is moved to the first other stored connection of the same
            // AppType, or dropped when there is none.
            IPCAddress defaultRemoteAddress = new IPCAddress(badConnection.RemoteIpcAddress.AppType, -1, -1);
            IPCConnection c = null;
            lock (this.syncConnectionsLock)
            {
                if (Connections.Keys.Contains(defaultRemoteAddress))
                {
                    c = Connections[defaultRemoteAddress];
                }
            }
            if (c != null && c == badConnection)
            {
                RemoveConnection(defaultRemoteAddress);
                lock (this.syncConnectionsLock)
                {
                    foreach (IPCConnection conn in Connections.Values)
                    {
                        if (conn.RemoteIpcAddress.AppType == c.RemoteIpcAddress.AppType)
                        {
                            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponConnectionError - replace default address connection for {1} with {2}", this, c.RemoteIpcAddress.AppType, conn);
                            // The break right after AddConnection is required: the dictionary has
                            // just changed, and continuing the foreach over Values would throw
                            // InvalidOperationException.
                            AddConnection(defaultRemoteAddress, conn);
                            break;
                        }
                    }
                }
            }

            RemoveTask(signaledTask);
            // Only peers with an application address produce an IPC_CONNECTION_LOST message for
            // the application.
            if (badConnection.RemoteIpcAddress.AddrType == AddrType.APP_ADDR)
            {
                PostConnectionLost(badConnection);
            }
            DumpStatus();
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponConnectionError - cnx-task-status:{1} - {2} Ended.", this, signaledTask.Status, badConnection);
            return;
        }

        // Catch all the network outputs - may create a new application message or forward received messages to the main application 
        private void PostConnectionLost(IPCConnection conn)
        {
            IpcLogger.Log(DebugLevelType.INFO, "{0}:PostConnectionLost - cnx:{1} (IPC_CONNECTION_LOST)", this, conn );

            // Builds a synthetic IPC_CONNECTION_LOST from the local address to the lost peer and
            // queues it like a received message, so it reaches the application in order with real
            // traffic, through the sink or a read request.
            FieldsContainerMessage fcm = new FieldsContainerMessage(MessageTypes.IPC_CONNECTION_LOST, LocalIpcAddress, conn.RemoteIpcAddress);
            fcm.AppendField(new DestinationAddress(conn.RemoteIpcAddress));
            fcm.AppendField(new SourceAddress(LocalIpcAddress));
            ReceivedEnvelope envelope = new ReceivedEnvelope()
            {
                message = fcm,
                time = DateTime.Now,
                senderAddress = LocalIpcAddress,
                socket = this
            };

            PendingNetworkMessagesList.AddLast(envelope);
            ProcessIncomingMessagesQueue();
        }

        internal void AsyncUponIncomingNetworkMessage(ReceivedEnvelope envelope)
        {
            Task t = new Task(() => UponIncomingNetworkMessage(envelope));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AsyncUponIncomingNetworkMessage tid:{1} type:{2} from:{3}", this, t.Id, envelope.message.MessageType, envelope.senderAddress);

            CheckThread(false, "AsyncUponIncomingNetworkMessage");
            // Unlike the other Async* wrappers, this one does not await the posted task, so the
            // caller returns as soon as the message is posted.
            PostMessage(t, true);
        }
        private void UponIncomingNetworkMessage(ReceivedEnvelope envelope)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponIncomingNetworkMessage", this );

            CheckThread(true, null);
            // When more than MaxIncomingQueueSize messages are waiting, every connection is
            // cancelled, yet this envelope is still queued and dispatched.
            if (PendingNetworkMessagesList.Count > Conf.MaxIncomingQueueSize)
            {
                IpcLogger.Log(DebugLevelType.CRITICAL, "{0}:UponIncomingNetworkMessage - Application does not handle events fast enough closing connections.", this );
                CancelAllConnections();
            }
            PendingNetworkMessagesList.AddLast(envelope);
            ProcessIncomingMessagesQueue();
        }

        internal async void AsyncUponConnectionAccepted(Socket s)
        {
            Task t = new Task(() => UponConnectionAccepted(s));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AsyncUponConnectionAccepted tid:{1} from:{2}", this, t.Id, s);

            CheckThread(false, "AsyncUponConnectionAccepted");
            PostMessage(t, true);

            await t;
        }

        private void UponConnectionAccepted(Socket s)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponConnectionAccepted ", this );

            CheckThread(true, null);
            // The remote IP and port are formatted for the log; the connection is built from the
            // accepted socket itself.
            IPCAddress remote = new IPCAddress(((IPEndPoint)s.RemoteEndPoint).Address.ToString(), ((IPEndPoint)s.RemoteEndPoint).Port);
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponConnectionAccepted - from:{1} ", this, remote);
            IPCConnection conn = new IPCConnection(this, s);
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponConnectionAccepted - InitConnectionTask - connection:{1} ", this, conn);
            // Records the peer endpoint that DumpStatus and DumpConnectionsList print.
            conn.RemoteIpAddress = s.RemoteEndPoint;
            InitConnectionTask(conn);
        }

        /// <summary>
        /// Posts the rekeying work to the main loop and returns its result, which
        /// UponRemoteAddressResolved always sets to true.
        /// </summary>
        internal async Task<bool> AsyncUponRemoteAddressResolved(Boolean isServer, IPCConnection networkConnection, IPCAddress unresolvedAddress, IPCAddress resolvedAddress)
        {
            Task<bool> t = new Task<bool>(() => UponRemoteAddressResolved(isServer, networkConnection, unresolvedAddress, resolvedAddress));
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:AsyncUponRemoteAddressResolved tid:{1} cnx:{2}", this, t.Id, networkConnection);

            CheckThread(false, "AsyncUponRemoteAddressResolved");
            PostMessage(t, false);
            return await t;
        }
        private bool UponRemoteAddressResolved(Boolean isServer, IPCConnection networkConnection, IPCAddress unresolvedAddress, IPCAddress resolvedAddress)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponRemoteAddressResolved - old {1} --> new {2} ", this, unresolvedAddress, resolvedAddress);
            CheckThread(true, null);

            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponRemoteAddressResolved - Dumping current status:", this);
            DumpStatus();

            // Server side: any entry under the unresolved address and any older connection already
            // under the resolved address are removed. The older connection's pending sends move to
            // networkConnection before it is cancelled, so the newest connection owns the resolved
            // key.
            if (isServer == true)
            {
                // Make sure unresolvedAddress is not about to become resolvedAddress and then commit ruthless murder
                RemoveConnection(unresolvedAddress);
                IPCConnection dupltConn = RemoveConnection(resolvedAddress);
                if (dupltConn != null)
                {
                    // There is already a connection here to the client - that means 2 clients with the same (registered) name - the one that file later will be shurdown 
                    IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponRemoteAddressResolved - connection to {1} already exists - all pending messages will be moved from {2} to {3}", this, resolvedAddress, dupltConn, networkConnection);
                    dupltConn.MoveSendRequests(networkConnection);
                    dupltConn.Cancel(null);
                }
                AddConnection(resolvedAddress, networkConnection);
            }
            else if(unresolvedAddress.AddrType == AddrType.TCP_ADDR  &&  resolvedAddress.AddrType == AddrType.APP_ADDR)
            {
                RemoveConnection(unresolvedAddress);
                AddConnection(resolvedAddress, networkConnection);
            }
            else if(unresolvedAddress.IsDefaultAppAddress)
            {
                AddConnection(resolvedAddress, networkConnection);
            }

            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponRemoteAddressResolved - Dumping NEW status:", this);
            DumpStatus();
            return true;
        }

        private void UponApplicationMessage(WorkerThreadMsg appMsg)
        {
            // A null message is treated as a shutdown request.
            if(appMsg == null)
            {
                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage - Shutting down (null)", this );
                ShutdownRequest();
                return;
            }
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponApplicationMessage - Main thread got message - {1}", this, appMsg.msgType);
            CheckThread(true, null);

            // After shutdown only MT_TASK items run, so posted network callbacks can still clean
            // up, while other application requests are dropped without being completed.
            if (ShutDownFlag == true && appMsg.msgType != WorkerThreadMsg.MsgType.MT_TASK)
            {
                IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponApplicationMessage - Not handling application messages received after shutdown - ignord msg:{1}", this, appMsg.msgType);
                return;
            }

            switch (appMsg.msgType)
            {
                case WorkerThreadMsg.MsgType.MT_BIND:
                    {
                        // App request for listening
                        IPCBindReq bindReq = appMsg.appReq as IPCBindReq;
                        // Only one acceptor per socket; a second bind fails its request with
                        // IPCException.
                        if (Acceptor != null)
                        {
                            bindReq.CompleteIoErr(new IPCException("Already listening"), false);
                            break;
                        }
                        Acceptor = new IPCAcceptor(this, bindReq);
                        InitAcceptorTask();
                        break;
                    }
                case WorkerThreadMsg.MsgType.MT_SHUTDOWN:
                    {
                        IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage - Shutting down (MT_SHUTDOWN)", this );
                        ShutdownRequest();
                        // ShutdownRequest sets the shutdown state before Destroy tears down the
                        // acceptor, connections and pending reads.
                        Destroy();
                        break;
                    }
                case WorkerThreadMsg.MsgType.MT_CONNECT:
                    {
                        // App request for connect
                        IPCConnectReq connReq = appMsg.appReq as IPCConnectReq;

                        lock (this.syncConnectionsLock)
                        {
                            // When a connection is already stored under the destination, the
                            // request completes at once with that address and its InstanceId; the
                            // break inside the lock leaves the switch and releases the lock.
                            if (Connections.ContainsKey(connReq.connectParams.ipcDst))
                            {
                                IPCConnection conn = Connections[connReq.connectParams.ipcDst];
                                IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponApplicationMessage(MT_CONNECT) - Connection Already Exist - connection:{1} ", this, conn);
                                connReq.CompleteIo(connReq.connectParams.ipcDst, connReq.connectParams.ipcDst.InstanceId);
                                break;
                            }
                        }

                        // Otherwise a new connection is built from the request and started; this
                        // case does not complete the request.
                        IPCConnection c = new IPCConnection(this, connReq);
                        IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage(MT_CONNECT) - InitConnectionTask - connection:{1} ", this, c);
                        InitConnectionTask(c);
                        break;
                    }
                // PURPOSE: API invoked close() operation.
                case WorkerThreadMsg.MsgType.MT_DISCONNECT:
                    {
                        DumpStatus();
                        // App request for closing connection socket
                        IPCDisconnectReq disconnectReq = appMsg.appReq as IPCDisconnectReq;
                        lock (this.syncConnectionsLock)
                        {
                            if (!Connections.ContainsKey(disconnectReq.IpcAddr))
                            {
                                disconnectReq.CompleteIoErr(new IPCException("The connection does not exists"), false);
                                break;
                            }
                            // The request is handed to Cancel instead of being completed here;
                            // after the connection ends, AsyncUponConnectionError completes the
                            // connection's DisconnectReq if one is set.
                            Connections[disconnectReq.IpcAddr].Cancel(disconnectReq);
                        }
                        break;
                    }
                // PURPOSE: E2E operation
                case WorkerThreadMsg.MsgType.MT_SEND:
                    {
                        IPCSendReq sendReq = appMsg.appReq as IPCSendReq;
                        
                        IPCAddress remoteAddr = sendReq.SendParams.ipcDst;
                        IPCConnection conn = null;
                        // Routing order: an existing connection to a non-default address is
                        // reused; a default APP_ADDR destination is refused. An unconnected
                        // APP_ADDR destination unknown to the directory triggers an addressing
                        // request that connects afterwards, and a known one gets a new connection.
                        // Any other address gets a new connection directly.
                        if (!remoteAddr.IsDefaultAppAddress && TryGetConnection(remoteAddr, out conn))
                        {
                            // reuse existing connection
                            conn.PostSendRequest(sendReq);
                        }
                        else if (remoteAddr.IsDefaultAppAddress && remoteAddr.AddrType == AddrType.APP_ADDR)
                        {
                            IpcLogger.Log(DebugLevelType.ERROR, "{0}:UponApplicationMessage(MT_SEND) - unsupported default address: {1}", this, remoteAddr);
                            sendReq.CompleteIoErr(new IPCException("unsupported default address: " + remoteAddr?.ToString()), false);
                        }
                        else if(!remoteAddr.IsDefaultAppAddress && remoteAddr.AddrType == AddrType.APP_ADDR)
                        {
                            if(Directory.getNonResolvedAddress(remoteAddr) == null)
                            {
                                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage(MT_SEND) - refresh addressing info for unknown address: {1}", this, remoteAddr);
                                DoAddressingRequest(remoteAddr, sendReq);
                            }
                            else
                            {
                                conn = new IPCConnection(this, remoteAddr);
                                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage(MT_SEND) - InitConnectionTask - connection:{1} ", this, conn);
                                // The send request is queued on the connection before its task
                                // starts.
                                conn.PostSendRequest(sendReq);
                                InitConnectionTask(conn);
                            }
                        }
                        else
                        {
                            conn = new IPCConnection(this, remoteAddr);
                            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:UponApplicationMessage(MT_SEND) - InitConnectionTask - connection:{1} ", this, conn);
                            conn.PostSendRequest(sendReq);
                            InitConnectionTask(conn);
                        }
                        break;
                    }
                // PURPOSE: E2E operation
                case WorkerThreadMsg.MsgType.MT_READ:
                    {
                        // App request for reading
                        if (Conf.AutoReadMode == false)
                        {
                            IPCReadReq readReq = appMsg.appReq as IPCReadReq;
                            PendingReadRequestsList.AddLast(readReq);
                        }
                        ProcessIncomingMessagesQueue();
                        break;
                    }
                case WorkerThreadMsg.MsgType.MT_TASK:
                    {
                        IPCTaskReq taskReq = appMsg.appReq as IPCTaskReq;
                        IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:UponApplicationMessage - MT_TASK tid:{1}", this, taskReq.taskParams.task.Id);
                        // Runs the posted task inline on this thread; this is where the work of an
                        // Async* wrapper's unstarted task can execute on the main loop.
                        taskReq.taskParams.task.RunSynchronously();
                        break;
                    }
                default:
                    break;
            }
        }

        // Process and send to application buffered received messages and read request
        private void ProcessIncomingMessagesQueue()
        {
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:ProcessIncomingMessagesQueue PendingNetworkMessagesList.Count={1}, PendingReadRequestsList.Count={2}, Callbacks.Count={3}", 
                this, 
                PendingNetworkMessagesList.Count, 
                PendingReadRequestsList.Count, 
                Callbacks.Count);
            CheckThread(true, null);
            // More than MaxIncomingQueueSize queued callbacks means the application is not
            // draining them; all connections are cancelled, but processing still continues.
            if (Callbacks.Count > Conf.MaxIncomingQueueSize)
            {
                IpcLogger.Log(DebugLevelType.CRITICAL, "{0}:ProcessIncomingMessagesQueue - Application does not handle events fast enough closing connections.", this );
                CancelAllConnections();
            }

            // These fixed limits only log.
            if (PendingNetworkMessagesList.Count > 100000 || Callbacks.Count > 10000)
            {                
                IpcLogger.Log(DebugLevelType.ERROR, "{0}:ProcessIncomingMessagesQueue Error = Overflow!!! PendingNetworkMessagesList.Count = {1}, Callbacks.Count = {2}", 
                    this, 
                    PendingNetworkMessagesList.Count, 
                    Callbacks.Count);
            }
            // Auto-read mode drains the whole pending list: messages matching an internal handler
            // go to it, and the rest become sink callbacks. envelope is declared inside the loop,
            // so each callback captures its own envelope.
            if (Conf.AutoReadMode)
            {
                while (PendingNetworkMessagesList.Count > 0)
                {
                    ReceivedEnvelope envelope = PendingNetworkMessagesList.First.Value;
                    ReceivedMessageIdentifier recvIdentifier = extractRecvIdentifier(envelope);
                    Action<object> handler;
                    if (this.ReceivedMessagesHandler.TryGetHandler(recvIdentifier, out handler))
                    {
                        try
                        {
                            AddressingNotificationIdentifier notificationIdentifier = recvIdentifier as AddressingNotificationIdentifier;
                            if (notificationIdentifier != null)
                            {
                                // An addressing notification passes its entry list to the handler;
                                // if it came from an AnyApp sender, it is also passed on to the
                                // sink.
                                handler(notificationIdentifier.AddressingEntryInfoList);
                                if (envelope.senderAddress.AppType == ApplicationTypes.AnyApp)
                                {
                                    EnqueueCallBack(() => { Conf.Sink(envelope); });
                                }
                            }
                            else
                            {
                                handler(envelope.message);
                            }
                        }
                        catch (Exception ex)
                        {
                            IpcLogger.Log(DebugLevelType.ERROR, "{0}:ProcessIncomingMessagesQueue(AutoReadMode) ### failed to execute internal - {1}", this, recvIdentifier);
                            IpcLogger.Log(DebugLevelType.ERROR, "{0}", ex);
                        }
                    }
                    else
                    {
                        EnqueueCallBack(() => { Conf.Sink(envelope); });
                    }
                    // Removed only after its handler ran, because ForwardMessage reads the head of
                    // this list.
                    PendingNetworkMessagesList.RemoveFirst();
                }
                return;
            }
            // Manual mode pairs messages with read requests in FIFO order and stops when either
            // list runs out; leftover messages wait for the next MT_READ, and leftover requests
            // for the next message.
            while (PendingReadRequestsList.Count > 0 && PendingNetworkMessagesList.Count > 0)
            {
                ReceivedEnvelope envelope = PendingNetworkMessagesList.First.Value;
                ReceivedMessageIdentifier recvIdentifier = extractRecvIdentifier(envelope);
                Action<object> handler;
                if(this.ReceivedMessagesHandler.TryGetHandler(recvIdentifier, out handler))
                {
                    try
                    {
                        // An addressing notification hands its entries to the handler, as in auto read mode.
                        handler((object)(recvIdentifier as AddressingNotificationIdentifier)?.AddressingEntryInfoList ?? envelope.message);
                    }
                    catch(Exception ex)
                    {
                        IpcLogger.Log(DebugLevelType.ERROR, "{0}:ProcessIncomingMessagesQueue ### failed to execute internal - {1}", this, recvIdentifier);
                        IpcLogger.Log(DebugLevelType.ERROR, "{0}", ex); 
                    }
                }
                else
                {
                    IPCReadReq req = PendingReadRequestsList.First.Value;
                    req.CompleteIo(envelope);
                    PendingReadRequestsList.RemoveFirst();
                }
                // A message an internal handler consumed leaves the read request pending for the next one.
                PendingNetworkMessagesList.RemoveFirst();
            }
        }

        /// <summary>
        /// Registers two permanent handlers: one keyed by the INTERNAL_IPC_USER_COMMAND type, and
        /// one for addressing notifications, which expects an AddressingEntryInfoList. When the
        /// notification handler gets anything else, the current message is forwarded to the
        /// application instead.
        /// </summary>
        private void SetInternalMessageHandlers()
        {
            if (!this.ReceivedMessagesHandler.TryAdd(new MesssageBasedIdentifier(MessageTypes.INTERNAL_IPC_USER_COMMAND), obj =>
            {
                FieldsContainerMessage fcm = obj as FieldsContainerMessage;
                if (fcm == null)
                    return;
                OnUserCommand(fcm);
            }))
            {
                IpcLogger.Log(DebugLevelType.ERROR, "{0}:SetInternalMessageHandlers - failed to add internal handler to USER_COMMAND", this);
            }
            if (!this.ReceivedMessagesHandler.TryAdd(new AddressingNotificationIdentifier(), obj =>
            {
                AddressingEntryInfoList adInfoList = obj as AddressingEntryInfoList;
                if (adInfoList == null)
                {
                    ForwardMessage();
                    return;
                }
                OnAddressingNotification(adInfoList);
            }))
            {
                IpcLogger.Log(DebugLevelType.ERROR, "{0}:SetInternalMessageHandlers - failed to add internal handler to AddressingNotification", this);
            }
        }

        /// <summary>
        /// Registers the probing commands that OnUserCommand can construct from an incoming
        /// user-command message.
        /// </summary>
        private void SetInternalProbbingCommands()
        {
            InternalProbing.Add(new DumpAddressingDirectory());
            InternalProbing.Add(new DoAddressingRequest());
            InternalProbing.Add(new DumpConnections());
            InternalProbing.Add(new CloseConnectionSocket());
            InternalProbing.Add(new IpcProbingHelp());
        }

        /// <summary>
        /// Sends only over an existing connection to remoteAddress; when there is none, the
        /// response is dropped without logging.
        /// </summary>
        internal void SendUserCommandResponse(FieldsContainerMessage fcm, IPCAddress remoteAddress)
        {
            IPCConnection conn;
            if (TryGetConnection(remoteAddress, out conn))
            {
                SendParams sendParams = new SendParams() { ipcDst = remoteAddress, msg = fcm };
                IPCSendReq sendReq = new IPCSendReq(this, sendParams);
                conn.PostSendRequest(sendReq);
                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:SendUserCommandResponse - to: {1}", this, remoteAddress);
            }
        }

        private void OnUserCommand(FieldsContainerMessage fcm)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:OnUserCommand - from: {1}", this, fcm.Sender);

            // An unrecognized command is passed to the application as an ordinary message.
            UserCommand cmd = InternalProbing.ConstructCommand(fcm);
            if(cmd != null)
            {
                IpcLogger.Log(DebugLevelType.DEBUG, "{0}:OnUserCommand - from: {1} - cmd: {2}", this, fcm.Sender, cmd);
                cmd.Process(fcm.Sender, this);
            }
            else
            {
                ForwardMessage();
            }
        }

        /// <summary>
        /// Must be called from a handler while ProcessIncomingMessagesQueue is dispatching, because
        /// it delivers the head of PendingNetworkMessagesList, which the loop removes afterwards.
        /// In manual mode it consumes the head read request, and the manual loop only dispatches
        /// while one exists.
        /// </summary>
        private void ForwardMessage()
        {
            ReceivedEnvelope envelope = PendingNetworkMessagesList.First.Value;
            if (Conf.AutoReadMode == true)
            {
                EnqueueCallBack(() => { Conf.Sink(envelope); });
            }
            else
            {
                IPCReadReq req = PendingReadRequestsList.First.Value;
                req.CompleteIo(envelope);
                PendingReadRequestsList.RemoveFirst();
            }
        }

        private void OnAddressingNotification(AddressingEntryInfoList adInfoList)
        {
            IpcLogger.Log(DebugLevelType.DONTKNOWME, "{0}:OnAddressingNotification - from: {1} adInfoList: {2}", this, adInfoList.Source, adInfoList);
            // A notification from an Unknown or CFM source first marks that source's directory
            // entry inactive; the listed entries then set their own state, so the source stays
            // inactive unless an entry marks it active.
            if (adInfoList.Source != null
                && (adInfoList.Source.AppType == ApplicationTypes.Unknown || adInfoList.Source.AppType == ApplicationTypes.CFM))
            {
                IPCAddress sourceAddr = adInfoList.Source;
                ServicesDirectory.NonResolvedAddress sourceEntry = Directory.getNonResolvedAddress(sourceAddr);
                if (sourceEntry != null)
                {
                    sourceEntry.Active = false;
                    IpcLogger.Log(DebugLevelType.DEBUG, "{0}:OnAddressingNotification - {1}.Active=false", this, sourceAddr);
                }
            }

            foreach (AddressingEntryInfo adInfo in adInfoList)
            {
                // Each entry becomes an application address (type converted from the DB type,
                // instance, -1) and only updates a directory entry that already exists; unknown
                // services are not added.
                IPCAddress addr = new IPCAddress(DBApplicationTypes.ConvertFromDBAppType(adInfo.DBApplicationType), (long)adInfo.InstanceId, -1);
                ServicesDirectory.NonResolvedAddress entry = Directory.getNonResolvedAddress(addr);
                if (entry != null)
                {
                    entry.Active = adInfo.ActiveState;
                    IpcLogger.Log(DebugLevelType.DEBUG, "{0}:OnAddressingNotification - {1}.Active={2}", this, addr, adInfo.ActiveState);
                }
            }
        }

        private ReceivedMessageIdentifier extractRecvIdentifier(ReceivedEnvelope envelope)
        {
            FieldsContainerMessage fcm = envelope.message;
            AddressingEntryInfoList adInfoList;
            // Both kinds of identifier carry message id, type and sender; the notification kind
            // also carries the parsed entries, and ProcessIncomingMessagesQueue tells the two
            // apart by type.
            if (IsAddressingNotification(fcm, out adInfoList))
            {
                IpcLogger.DumpAsXml(fcm, fcm.Sender, "AddressingNotification", true);
                return new AddressingNotificationIdentifier(adInfoList)
                {
                    MessageId = fcm.MessageId,
                    MessageType = fcm.MessageType,
                    Sender = fcm.Sender
                };
            }
            return new ReceivedMessageIdentifier()
            {
                MessageId = fcm.MessageId,
                MessageType = fcm.MessageType,
                Sender = fcm.Sender
            };
        }

        private bool IsAddressingNotification(FieldsContainerMessage msg, out AddressingEntryInfoList adInfoList)
        {
            // The list is created before any check, so it is non-null even when false is returned;
            // its Source is the message's Source, falling back to Sender.
            adInfoList = new AddressingEntryInfoList()
            {
                Source = msg?.Source != null ? msg.Source : msg?.Sender
            };
            if (msg.MessageType != MessageTypes.CONFIG_NOTIFICATION)
                return false;

            LinkedList<AbstractField> fields = msg[FID.CONFIG_ID];
            if (fields == null || fields.Count <= 0)
                return false;

            foreach (AbstractField field in fields)
            {
                if (field != null && field is ConfigId)
                {
                    String configId = (field as ConfigId).Value;
                    AddressingEntryInfo adInfo;
                    // The prefix test is case-insensitive. Only ids that also parse fully add an
                    // entry, and at least one such entry makes the method return true.
                    if (configId != null
                        && configId.ToLower().StartsWith("Addressing/ServerTypes".ToLower())
                        && TryGetAddressingEntryInfo(configId, out adInfo))
                    {
                        adInfoList.Add(adInfo);
                    }
                }
            }
            return adInfoList.Any();
        }

        private bool TryGetAddressingEntryInfo(String configId, out AddressingEntryInfo adInfo)
        {
            adInfo = null;
            // Example: Addressing/ServerTypes/7/Instances/2/active=1 yields type 7, instance 2 and
            // active true, and any active digit other than 1 means inactive. The pattern is not
            // anchored, so text after the digit is ignored.
            Regex regex = new Regex(@"Addressing/ServerTypes/(?<AppTypeId>\d+)/Instances/(?<InstanceId>\d+)/active=(?<activeBit>\d)");
            Match match = regex.Match(configId);
            if (!match.Success)
                return false;

            // Group 0, the whole match, plus the three named groups gives 4; group 0 falls into
            // the default case.
            int[] groupNumbers = regex.GetGroupNumbers();
            if (groupNumbers.Length != 4)
                return false;

            DBApplicationType appType = default(DBApplicationType);
            UInt32 instanceId = 0;
            Boolean active = false;
            foreach (int groupNumber in groupNumbers)
            {
                String groupName = regex.GroupNameFromNumber(groupNumber);
                String value = match.Groups[groupName].Value;
                switch (groupName)
                {
                    case "AppTypeId":
                        // Enum.TryParse accepts a numeric string even when no named value has that
                        // number.
                        if (!Enum.TryParse(value, out appType))
                            return false;
                        break;
                    case "InstanceId":
                        // An instance number above UInt32.MaxValue fails to parse and rejects the
                        // whole id.
                        if (!UInt32.TryParse(value, out instanceId))
                            return false;
                        break;
                    case "activeBit":
                        active = value == "1";
                        break;
                    default:
                        break;
                }
            }

            adInfo = new AddressingEntryInfo()
            {
                ActiveState = active,
                DBApplicationType = appType,
                InstanceId = instanceId
            };
            return true;
        }
    }
}
