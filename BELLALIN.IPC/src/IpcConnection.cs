#region Using Directives

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

using System.Threading.Tasks.Dataflow;

using BELLALIN.Interfaces.Logging;
using BELLALIN.Types;
using BELLALIN.Types.Performance;

using D = BELLALIN.Interfaces.Logging.DebugLevelType;

using BELLALIN.IPC.ServicesConfiguration;
using BELLALIN.IPC.Fields;

#endregion

namespace BELLALIN.IPC
{
    class IPCConnection : NetworkConnection
    {
        #region Internal Properties

        protected static int __connectionCounter;
        public int ConnectionCounter
        {
            get { return IPCConnection.__connectionCounter; }
            set { IPCConnection.__connectionCounter = value; }
        }
        
        protected int MyCounter { get; set; }
        protected IPCSocket MyIpcSocket { get; set; }
        
        internal System.Net.Sockets.Socket NetSocket { get; set; }
        protected BufferBlock<IPCSendReq> SendRequestsQueue   { get; set; }

        internal IPCAddress RemoteIpcAddress { get; set; }
        internal System.Net.EndPoint RemoteIpAddress { get; set; }

        protected IPCAddress LocalIpcAddress { get; set; }

        internal bool IsServer { get; set; }

        /// <summary>
        /// The IPCConnectReq that was used to create this IPCConnection.
        /// </summary>
        protected IPCConnectReq InitialConnectRequest { get; set; }

        ///<summary> A cache of the ToString() result </summary> 
        protected string MyToString { get; set; }


        /// <summary>
        /// True if the local code requested to close down the connection.
        /// </summary>
        protected bool CancelRequested { get; set; }
        
        /// <summary>
        /// Contains information about cancellation (if requested by the user of the class).
        /// </summary>
        public IPCDisconnectReq DisconnectReq { get; set; }

        #endregion Internal Properties


        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="ipcSocket">The IPCSocket which created this class object</param>
        /// <param name="netSocket">The native socket made available after accepting a new connection, can be null for the client side.</param>
        /// <param name="connectReq">The user request to connect contains the processId and other information. can be null for the server side</param>
        /// <param name="remoteAddr">In case of a reconnect the address to reconnect can be passed in the ctor</param> 
        public IPCConnection(IPCSocket ipcSocket, System.Net.Sockets.Socket netSocket, IPCConnectReq connectReq, IPCAddress remoteAddr)
        {
            MyCounter = __connectionCounter++;
            SendRequestsQueue = new BufferBlock<IPCSendReq>();
            
            MyIpcSocket = ipcSocket;
            NetSocket = netSocket;
            InitialConnectRequest = connectReq;

            if (netSocket != null)
            {
                // Server can only setup this field from the passed parameters, client setup its own in the AsyncDoClientSideHandshake
                IsServer = true;
                RemoteIpcAddress = new IPCAddress(((IPEndPoint)netSocket.RemoteEndPoint).Address.ToString(),(((IPEndPoint)netSocket.RemoteEndPoint).Port));
            }
            else if (connectReq != null)
            {
                RemoteIpcAddress = connectReq.connectParams.ipcDst;
            }
            else if (remoteAddr != null)
            {
                RemoteIpcAddress = remoteAddr;
            }
            else
            {
                throw new ArgumentException();
            }

            LocalIpcAddress = MyIpcSocket.Conf.LocalIdentity;
            
            SetToString();

            IpcLogger.Log(DebugLevelType.ALWAYS, "{0}:IPCConnection - C'tor (IsServer:{1}) ", this, IsServer);
        }


        public void Cancel(IPCDisconnectReq req)
        {
            IpcLogger.Log(DebugLevelType.CONN, "{0}:Cancel", this);
            CancelRequested = true;
            DisconnectReq = req;
            SendRequestsQueue.Post(null); // wake up the write loop, figure the rest on processing
        }
        
        public void PostSendRequest(IPCSendReq req)
        {
            // Silently drop the message that left in the send queue if the IPC connection is closing
            if (CancelRequested)
            {
                req.CompleteIoErr(new IPCException("Connection is shutting down"), false);
                return;
            }
            
            if (SendRequestsQueue.Count >= MyIpcSocket.Conf.MaxOutgoingQueueSize) 
            {
                IpcLogger.Log(
                        BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION,
                        "{0}:PostSendRequest - Overflow",
                        this);
                
                req.CompleteIoErr(new IPCException("Queue overflow - please resend later"), false );
                return;
            }

            if (req == null) 
            {
                IpcLogger.Log(
                        BELLALIN.Interfaces.Logging.DebugLevelType.INFO,
                        "{0}:PostSendRequest - Request is null",
                        this);
            }

            SendRequestsQueue.Post(req);
        }


        /// <summary>
        /// Constructor for server side, called after connection has been accepted.
        /// </summary>
        /// <param name="ipcSocket">The IPCSocket which created this class object</param>
        /// <param name="socket">System.Net.Sockets.Socket object that is the result of AcceptSocket </param>
        public IPCConnection(IPCSocket ipcSocket, System.Net.Sockets.Socket socket) : this(ipcSocket, socket, null, null) {}

        
        /// <summary>
        /// Constructor for client side connecting to a server.
        /// </summary>
        /// <param name="ipcSocket">The IPCSocket which created this class object</param>
        /// <param name="req">The connect request, contains destination ipc address</param>
        public IPCConnection(IPCSocket ipcSocket, IPCConnectReq req) : this(ipcSocket, null, req, null) {}
        

        /// <summary>
        /// Constructor for reconnect scenario - create an IPCConnection from an old IPCConnection
        /// </summary>
        /// <param name="ipcSocket">The IPCSocket which created this class object</param>
        /// <param name="remoteAddress">The address we waws connected to before disconnection  </param>
        public IPCConnection(IPCSocket ipcSocket, IPCAddress remoteAddress) : this(ipcSocket, null, null, remoteAddress) {}

        #endregion  Constructors

        #region General

        private void SetToString()
        {
            MyToString = "IPCnxn_" + MyCounter + 
                "(" + 
                (LocalIpcAddress != null ? LocalIpcAddress.ToString() : null) + 
                "->" +
                (RemoteIpcAddress != null ? RemoteIpcAddress.ToString() : null ) + 
                ")";
        }
        
        /// <summary>
        /// user friendly format for dumping to log
        /// </summary>
        /// <returns>user friendly format for dumping to log</returns>
        public override string ToString()
        {
            return MyToString;
        }

        /// <summary>
        /// Close the network socket 
        /// </summary>
        public void Close()
        {
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN , "{0}:Close()", this); 
            try
            {
                NetSocket.Close();
            }
            catch // It is OK if we fail to close the socket - assuming remote socket is dead and local will soon be disposed.
            {
            }
        }


        /// <summary>
        /// Asynchronously write an entire IPC message .
        /// </summary>
        /// <param name="msg">F&F messsage to send</param>
        /// <returns>Asynchronous task completion</returns>
        protected async Task AsyncSendMessage(IPCMessage msg)
        {
            int size = 0;
            byte[] buffer = new byte[msg.SerializedSize];
            msg.Serialize(buffer, ref size);
            IpcLogger.Log( 
                BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                "{0}:AsyncSendMessage - Send msg:{1}, size:{2}", 
                this, msg.MessageType, size);
            Tuple<int, SocketError> retVal = await NetSocket.ExSendAsync(buffer, 0, size, SocketFlags.None);

            // Validate that none of the returned values are suspicious
            if(retVal.Item1 <= 0 || retVal.Item2 != SocketError.Success)
            {
                IpcLogger.Log(
                    BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                    "{0}:AsyncSendMessage - sent:{1}, err:{2}",
                    this, retVal.Item1, retVal.Item2);
                throw new IPCException("Error while sending IPC  message " +retVal.Item2);
            }
        }

        /// <summary>
        /// Async read exactly the memory space of array off the network socket 
        ///  We received all the bytes in the passed buffer if this function completed successfully.
        /// </summary>
        /// <param name="array">pre-allocated array to read into, the number of bytes to read is the size of the array</param>
        /// <returns>Asynchronous task completion</returns>
        protected async Task AsyncReceiveExact(byte[] array)
        {
            int offset = 0;

            while (offset < array.Length)
            {

                Tuple<int, SocketError> retVal = await NetSocket.ExReceiveAsync(array, offset, array.Length - offset, SocketFlags.None);
                // Validate that none of the returned values are suspicious
                if (retVal.Item2 != SocketError.Success || retVal.Item1 <= 0)
                {
                    IpcLogger.Log(
                        BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION,
                        "{0}:AsyncReceiveExact ### SocketError: {1} ### bytes read: {2}",
                        this, retVal.Item2, retVal.Item1);
                    throw new IPCException("Error receiving from the socket. Remote side disconnected? or running several clients with the same idenitity?");
                }

                offset += retVal.Item1;
            }

        }

        /// <summary>
        /// Move all the messages from the send queue into to the other Connection's send queue.
        /// Caller must ensure there are no async operations pending on this object when calling this.
        /// This is called during reconnection.
        /// </summary>
        /// <param name="targetConnection">The connection to move the send requests to</param>
        public void MoveSendRequests(IPCConnection targetConnection)
        {
            if (targetConnection == null)
                return;

            if (SendRequestsQueue.Count <= 0)
            {
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                        "{0}.MoveSendRequests - no SEND requests to move.", this);
                return;
            }

            IPCSendReq currentRequest = null;
            int moveCounter = 0; 
            while (SendRequestsQueue.Count > 0)
            {
                if (SendRequestsQueue.TryReceive(out currentRequest))
                {
                    if (currentRequest == null)
                    {
                        IpcLogger.Log(
                          BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION,
                          "{0}:MoveSendRequests ### currentRequest is null.", this);
                        continue;
                    }
                    if (targetConnection.SendRequestsQueue.Post(currentRequest) == true)
                        moveCounter++;

                }

            }
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                    "{0}.MoveSendRequests - moved {1} requests to: {2}",
                    this, moveCounter, targetConnection);
        }

        /// <summary>
        /// Cancel all send requests waiting in the send queue
        /// </summary>
        public void DrainSendRequestsQueue()
        {
            IpcLogger.Log( BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER, "{0}:DrainSendRequestsQueue - size:{1} ",
                this, SendRequestsQueue.Count);
            
            IPCSendReq currentRequest = null;
            int drainCounter = 0; 
            while (SendRequestsQueue.Count > 0)
            {
                if (SendRequestsQueue.TryReceive(out currentRequest))
                {
                    if (currentRequest == null)
                    {
                        IpcLogger.Log(
                          BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION,
                          "{0}:MoveSendRequests ### currentRequest is null.", this);
                        continue;
                    }
                    
                    currentRequest.CompleteIoErr(new IPCException("The connection was forcibly closed"),false);
                    drainCounter++;
                }
            }
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                    "{0}.DrainSendRequestsQueue - cleared {1} requests.",
                    this, drainCounter);
        }
        /// <summary>
        /// Writes an user message after additional prefix and debug info
        /// </summary>
        /// <param name="msg">FieldsContainerMessage message to send</param>
        /// <returns>Asynchronous task completion</returns>
        protected async Task AsyncSendMessage(FieldsContainerMessage msg)
        {
            // if this is the first time 
            if (msg[FID.IPC_MSG_PRESENCE] == null)
                AppendIpcPostfix(msg);
            
            
            IpcLogger.Log(  BELLALIN.Interfaces.Logging.DebugLevelType.CONN,
                            "===> {0} (msgId: 0x{1:x16}, {2}, sock:N/A, size:{3}, comments: async)",
                            msg.MessageType, msg.MessageId,
                            RemoteIpcAddress,
                            msg.SerializedSize );
            
            await AsyncSendMessage((IPCMessage) msg);
        }

        /// <summary>
        /// Main async loop for a  socket.
        /// </summary>
        /// <returns>Task (so we can call Wait())</returns>
        public async Task AsyncMainLoop()
        {
            try
            {
                IpcLogger.Log(
                    BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                    "{0}:AsyncMainLoop(1)", this);
                await AsyncMainLoop_Unsafe();
                if(InitialConnectRequest != null)
                { 
                    InitialConnectRequest.CompleteIo(RemoteIpcAddress,LocalIpcAddress.InstanceId);
                }
            }
            catch (Exception e)
            {
                IpcLogger.WriteException( string.Format("{0}:AsyncMainLoop", this),e);

                if(InitialConnectRequest != null)
                { 
                    InitialConnectRequest.CompleteIoErr(e,false);
                }
            }
            finally
            {
                IpcLogger.Log(
                    BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                    "{0}:AsyncMainLoop(2)", this);
                InitialConnectRequest = null;
            }
        }


        private async Task AsyncMainLoop_Unsafe()
        {
            if (NetSocket != null)
            {
                await AsyncDoServerSideHandshake();
            }
            else
            {
                await AsyncDoClientSideHandshake();
            
                // from here on the underlying physical connection is established and handshake completed
                // if this is the first time we are connecting complete the connect request
                if (InitialConnectRequest != null)
                {
                    InitialConnectRequest.CompleteIo(RemoteIpcAddress,LocalIpcAddress.InstanceId);
                    InitialConnectRequest = null;
                }
            }

            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                "{0}:MainLoop - starting the message loop.",this);

            Task readTask = AsyncReadLoop();
            Task writeTask = AsyncWriteLoop();

            while (true)
            {
                Task finishedTask = null;
                finishedTask = await Task.WhenAny(new Task[] { readTask, writeTask });

                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                    "{0}:MainLoop - read:{1}, write:{2}", this, readTask.Status, writeTask.Status );
                
                // Graceful close 
                if (finishedTask == writeTask)
                {
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                        "{0}:MainLoop - Graceful shutdown.", this);
                    Close();
                    await readTask; // not strictly neccessary
                    NetSocket = null;

                    break;
                }
                // otherwise because of an exception somewhere - close abrutly read and write 
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN,
                    "{0}:MainLoop - Socket failure, stopping write loop.", this);
                
                // We have a race here - since this is legal for example
                // - Main loop called Post (null) and wait 
                // at the same time another thread will try to Post 
                // => you will see exceptions because both posting at the same time
                // wait blocks until both blocks have completed (to do any actual work)
                // Therefore, we will post null onlyl. The wait will return eventually (on the next message)
                // or continue to write loop that will be aborted by an exception after
                // the send fails due to socket dyingl.
                
                SendRequestsQueue.Post(null); // wake up the write loop: He will discover pending exception and will return
                await writeTask;

                NetSocket = null;

                //if it is an ACOM connection stop here 
                if (RemoteIpcAddress.AppType == BELLALIN.Types.ApplicationTypes.ACOM_APP)
                    break;
                // loop back if we still have messages to send 
                if (SendRequestsQueue.Count <= 0 || CancelRequested)
                {
                    break;

                }
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                        "{0}:MainLoop - Messages left in queue({1}), trying to reconnect.",
                        this, SendRequestsQueue.Count);
                // do the client side connection establishment again 
                await AsyncDoClientSideHandshake(); 
                readTask = AsyncReadLoop();
                writeTask = AsyncWriteLoop();

            } // while(true)
        } // AsyncMainLoop

        
        /// <summary>
        /// Async send loop over the send queue.
        /// </summary>
        /// <returns>Void</returns> 
        protected async Task AsyncWriteLoop()
        {
            IPCSendReq currentRequest = null;
            try
            {
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS, "{0}:AsyncWriteLoop - Starting.", this);
                while (true)
                {
                    currentRequest = await SendRequestsQueue.ReceiveAsync();

                    if (currentRequest == null || CancelRequested)
                    {
                        IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                            "{0}:AsyncWriteLoop - currentRequest is null={1} - CancelRequested={2}.",
                            this, currentRequest == null, CancelRequested);
                        if (currentRequest != null)
                            currentRequest.CompleteIoErr(new IPCException(@"The connection is closing"), false);
                        break;
                    }

                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                        "{0}:AsyncWriteLoop - Sending msg:{1} , send queue size:{2}",
                         this, currentRequest.SendParams.msg.MessageType, SendRequestsQueue.Count);
                    var sendTask = AsyncSendMessage(currentRequest.SendParams.msg);
                    await sendTask;
                    currentRequest.CompleteIo();

                }
            }
            catch (Exception e)
            {
                if (!MyIpcSocket.ShutDownFlag)
                    IpcLogger.WriteException(string.Format("{0}:AsyncWriteLoop", this), e);
                // the request being written fails with the error, so its caller does not wait forever
                if (currentRequest != null && !currentRequest.IsCompleted)
                    currentRequest.CompleteIoErr(e, false);
                // any exception or loop termination would be interpreted as a transport failure 
            }
            finally
            {
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN, "{0}:AsyncWriteLoop - Exiting.", this);
            }
            
        }  


        /// <summary>
        /// A master task loop for reading from the network
        /// </summary>
        /// <returns>Void</returns>
        protected async Task AsyncReadLoop()
        {
            try
            {

                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS, "{0}:AsyncReadLoop - Starting.", this);
                
                MovingAverage avg = new MovingAverage(1000);
                while (true)
                {
                    avg.StartTimeSample();
                    FieldsContainerMessage m  = await AsyncReceiveFieldsContainerMessage();
                    avg.EndTimeSample();
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS, 
                        "{0}:AsyncReadLoop - received message {1}. RCV Avg = {2}",
                        this, m.MessageType, avg.Avg);
                    // send up with the address of the remote side
                    MyIpcSocket.AsyncUponIncomingNetworkMessage( new ReceivedEnvelope { message =m , time =System.DateTime.Now, senderAddress = RemoteIpcAddress, socket = MyIpcSocket } );
                }
            
            }
            catch (Exception e)
            {
                if (!MyIpcSocket.ShutDownFlag  && !CancelRequested)
                    IpcLogger.WriteException(string.Format("{0}:AsyncReadLoop", this), e);
                // any exception is interpreted as a fatal transport failure and leads to losing all ipc addresses accosiated with the ipc connection 
            
            }
            finally
            {
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN, "{0}:AsyncReadLoop - Exiting.", this);
            }
         
            
        }

        string LogThreadPoolStat()
        {
            int availableThreads;
            int availableCompletionPorts;
            ThreadPool.GetAvailableThreads(out availableThreads, out availableCompletionPorts);

            int maxThreads;
            int maxCompletionPorts;
            ThreadPool.GetMaxThreads(out maxThreads, out maxCompletionPorts);

            int workerThreads = maxThreads - availableThreads;

            return string.Format("workerThreads={0} (max={1}-available={2})", workerThreads, maxThreads, availableThreads); 
        }        
        /// <summary>
        /// Async Receive a complete message from the Network
        /// </summary>
        /// <returns> IPC Message </returns>
        protected async Task<FieldsContainerMessage> AsyncReceiveFieldsContainerMessage()
        {
            FieldsContainerMessage msg = new FieldsContainerMessage();
            FieldsContainerMessage.Header header = new FieldsContainerMessage.Header(MessageTypes.UNKNOWN_TYPE);
            byte[] headerbuffer = new byte[header.SerializedSize];
            await AsyncReceiveExact(headerbuffer);
            
            int offset = 0;
            header.DeSerialize(headerbuffer, ref offset);
            if (header.VersionFieldValue == IPCMessageVersion.RegularMessage)
            {
                byte[] bodybuffer = new byte[header.BodySize];
                await AsyncReceiveExact(bodybuffer);
                offset = 0;

                msg.DeserializeBody(bodybuffer, header, ref offset, MyIpcSocket.Conf.LazyParsing);
            }
            else
            {
                IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS, 
                    "{0}:AsyncReceiveFieldsContainerMessage - Unknown message version received - {1}.", this, header.VersionFieldValue);
                throw new IPCException("Unknown message received");
            }

            
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN,
                        "<=== {0} (msgId: 0x{1:x16}, {2}, sock:N/A, size:{3}, comments: asyncReceive)",
                        msg.MessageType, msg.MessageId,
                        msg.Sender,
                        msg.SerializedSize);

            return msg;
        }

        protected void AppendIpcPostfix(FieldsContainerMessage msg)
        {
            msg.
                Append(new PresenceField(FID.IPC_MSG_PRESENCE)).
                Append(new AddressField(FID.IPC_MSG_SOURCEADDR, LocalIpcAddress)).
                Append(new AddressField(FID.IPC_MSG_DSTADDR, RemoteIpcAddress)). 
                Append(new AddressField(FID.IPC_MSG_RELAYADDR, LocalIpcAddress)).
                Append(new AddressField(FID.IPC_LOCAL_ADDR_UPDATE, LocalIpcAddress)); // for debug only 
        }

        /// <summary>
        /// Perform a server side handshake protocol. We expect the program to send us an MHandshakeReqMessageHeader 
        /// class and then we reply with a new identity based on its contents 
        /// </summary>
        private async Task AsyncDoServerSideHandshake()
        {
            string wM3FrameworkResolvedAddress = Dns.GetHostName();
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                "{0}:AsyncDoServerSideHandshake - Computer name : {1}", this, wM3FrameworkResolvedAddress);
            LinkedList<IPAddress> localResolvedAddresses = 
                await AsyncResolveDns(wM3FrameworkResolvedAddress, MyIpcSocket.Conf.AddressFamily);

            IpcLogger.Log(D.ALWAYS,"{0}:AsyncDoServerSideHandshake - Using {1} for handshake.", this, localResolvedAddresses.First.Value);
            HandshakeReqMessage.Header handshakeReqHeader =
                new HandshakeReqMessage.Header((int)MessageTypes.UNKNOWN_TYPE);

            byte[] tempBuf = new byte[handshakeReqHeader.SerializedSize];
            await AsyncReceiveExact(tempBuf);
            int currentOffset = 0;
            handshakeReqHeader.DeSerialize(tempBuf, ref currentOffset);
            tempBuf = new byte[handshakeReqHeader.BodySize];
            await AsyncReceiveExact(tempBuf);
            HandshakeReqMessage req = new HandshakeReqMessage();
            req.DeserializeBody(tempBuf, handshakeReqHeader);

            // Calculate the remote address
            ApplicationTypes actualApplicationType = 
                ApplicationTypesHandler.GetApplicationTypeByServiceName(req.UserInfo.WcsApplication.Trim());
            IPCAddress resolvedRemoteAddress = new IPCAddress(actualApplicationType, (int)req.UserInfo.Instance, -1);

            
            // verify that it is the expected address for TCP_ADDRs
            if (RemoteIpcAddress.AddrType == AddrType.TCP_ADDR)
            {
                // make sure its application type is valid
                if (resolvedRemoteAddress.AppType == ApplicationTypes.UNKNOWN_APP)
                {
                    Close();
                    throw new IPCException("Invalid client identifier");
                }

                if (!await MyIpcSocket.AsyncUponRemoteAddressResolved(true, this, RemoteIpcAddress, resolvedRemoteAddress))
                { 
                    Close();
                    throw new IPCException("The client wasn't permitted on this server, connected twice?");
                }
                RemoteIpcAddress = resolvedRemoteAddress;
                SetToString();
                
            }
            // compare for relocatable ones
            else
            {
                if (resolvedRemoteAddress != RemoteIpcAddress) 
                    throw new IPCException("Wrong remote host IPC identity");
            }
            RemoteIpcAddress = resolvedRemoteAddress;

            // Different handling based on the type of the client
            IPCMessage ackMsg = null;
            if (resolvedRemoteAddress.AppType == ApplicationTypes.ACOM_APP)
            {
                /* Distribute the GlobalAgentGUID */
                long agentGUID = (req.UserInfo.Instance != 0) ? req.UserInfo.Instance : (long)(new GUID(LocalIpcAddress.InstanceId));
                IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoServerSideHandshake -  ACOM handshake guid={1}", this, agentGUID);
                ackMsg = new ACOMHandshakeRspMessage(agentGUID);
            }
            else
            {
                // Respond to the client's handshake request with parameters for the rest of the IPC communication
                HandshakeRspMessage HandshakeMsg = new HandshakeRspMessage();
                string serviceName = ApplicationTypesHandler.GetServiceNameByApplicationType(LocalIpcAddress.AppType);
                HandshakeMsg.GlobalHttpUsage = false;
                HandshakeMsg.AcceptConn = true;
                HandshakeMsg.UserInfo.Encryption = false;
                HandshakeMsg.UserInfo.HttpStatus = HttpStat.HTTP_NO;
                HandshakeMsg.UserInfo.WcsApplication = serviceName;
                HandshakeMsg.UserInfo.Ipaddress = localResolvedAddresses.First.Value;
                HandshakeMsg.UserInfo.Port = (short)LocalIpcAddress.Port;
                HandshakeMsg.UserInfo.Instance = LocalIpcAddress.InstanceId;
                ackMsg = HandshakeMsg;
                
            }

            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN,
                         "===> {0} (msgId: 0x{1:x16}, {2}, sock:N/A, size:{3}, comments: ServerSideHandshake)",
                         ackMsg.MessageType, ackMsg.MessageId,
                         RemoteIpcAddress, 
                         ackMsg.SerializedSize);

            await AsyncSendMessage(ackMsg);
        }

        /// <summary>
        /// A loop that tries to connect the message loop to a potentially moving remote side.
        /// 
        ///  START LOOP: 
        ///  If we got a physical name (ip address and port), connect to this physical node.
        ///  If we got "AppType.Instance", resolve name via a name service to retrieve physical address (ip address and port).
        ///  If we got "AppType.Default", connect to wM3framework on this node and ask it to resolve the name into (ip address and port) via a name service.
        ///  If paramter ipcDst.InstanceId is specified, pass it to wM3Framework via MHandshakeReqMessage, and if this address doesn't already exist - fail. 
        ///  If paramter ipcDst.InstanceId is not specified, pass it to wM3Framework via MHandshakeReqMessage, and if we don't already have an identity - wM3Framework will allocate one and return it in the reply message.
        ///  If we are expecting a different remote identity, for example if we connected to an address name service - fail and exit the loop.
        ///  If the connection fails in the middle, START LOOP again.
        ///  
        /// </summary>
        private async Task AsyncDoClientSideHandshake()
        {
            List<IPCAddress> remoteAddressOptions;

            if (RemoteIpcAddress.IsDefaultAppAddress)
            {
                remoteAddressOptions = MyIpcSocket.Directory.GetActualAddresses(RemoteIpcAddress);
                
                if(remoteAddressOptions.Count == 0)
                {
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION, 
                                  "{0}:AsyncDoClientSideHandshake - no translation for default address: {1}",
                                  this, RemoteIpcAddress);

                    throw new IPCException("No translation for default address:" + (RemoteIpcAddress != null ? RemoteIpcAddress.ToString() : null));
                }

                foreach (IPCAddress option in remoteAddressOptions)
                {
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS, 
                                  "{0}:AsyncDoClientSideHandshake - option: {1}",
                                  this, option);

                }
            }
            else
            {
                remoteAddressOptions = new List<IPCAddress>();
                remoteAddressOptions.Add(RemoteIpcAddress);
            }

            bool connected = false;
            foreach (var candidate in remoteAddressOptions)
            {
                try
                {
                    await AsyncDoClientSideHandshake(candidate);
                    connected = true;
                    break;
                }
                catch(Exception e)
                {
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.EXCEPTION, 
                                  "{0}:AsyncDoClientSideHandshake - Error connecting to:{1}. Exception:{2}",
                                  this, candidate, e);

                }
            }
            if (!connected)
            {
                 throw new IPCException("Failed to connect to all options for: " + (RemoteIpcAddress != null ? RemoteIpcAddress.ToString() : null));
            }
        }

        private async Task AsyncDoClientSideHandshake(IPCAddress remoteAddressCandidate)
        {
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                          "{0}:AsyncDoClientSideHandshake(IPCAddress) - Candidate: {1}", this, remoteAddressCandidate);

            string wM3FrameworkResolvedAddress = MyIpcSocket.Conf.LocalHostname ?? Dns.GetHostName();
            IpcLogger.Log(D.ALWAYS,
                "{0}:AsyncDoClientSideHandshake(IPCAddress) - Computer name: {1}", this, wM3FrameworkResolvedAddress);

            LinkedList<IPAddress> localResolvedAddresses = null;
            if (IPAddress.TryParse(wM3FrameworkResolvedAddress, out IPAddress addr))
            {
                localResolvedAddresses = new LinkedList<IPAddress>();
                localResolvedAddresses.AddLast(addr);
            }
            else
            {
                Task<LinkedList<IPAddress>> resolvedAddressTask = AsyncResolveDns(
                    wM3FrameworkResolvedAddress, MyIpcSocket.Conf.AddressFamily);
                await resolvedAddressTask;
                localResolvedAddresses = resolvedAddressTask.Result;
            }

            IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - Using {1} for handshake.", this, localResolvedAddresses.First.Value);

            IAsyncResult ar = null;
            string destinationHostname = null;
            int dstPort = -1;


            switch (remoteAddressCandidate.AddrType)
            {
                case AddrType.APP_ADDR:
                    // Lookup the WIC entry in CFM DB
                    ServicesDirectory.NonResolvedAddress entry = MyIpcSocket.Directory.getNonResolvedAddress(remoteAddressCandidate);
                    if (entry == null || entry.Hostname == null)
                    {
                        IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - Error connecting to {1} - the server probably does not exist in CFM db.",
                                      this, remoteAddressCandidate);
                        throw new IPCException("Failed to connect, please check that IPC destination address is valid and server is up and running - "
                                                + (RemoteIpcAddress != null ? RemoteIpcAddress.ToString() : null));
                    }

                    destinationHostname = entry.Hostname;
                    dstPort = entry.Port;

                    break;

                case AddrType.TCP_ADDR:
                    destinationHostname = remoteAddressCandidate.Hostname;
                    dstPort = remoteAddressCandidate.Port;

                    break;

                default:
                    IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - Invalid destination address {1}",
                                   this, remoteAddressCandidate);
                    throw new IPCException("Invalid destination address");
            }

            if (destinationHostname == null)
            {
                IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - null address",
                        this);
                throw new IPCException("Invalid destination address - null Hostname");
            }

            LinkedList<IPAddress> addressList = await AsyncResolveDns(destinationHostname, MyIpcSocket.Conf.AddressFamily);

            if (addressList.Count == 0 )
            {
                IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - DNS returned empty list", this);
                throw new Exception("DNS returned empty list");
            }

            bool connected = false;

            foreach (IPAddress address in addressList)
            {
                if (address.AddressFamily != AddressFamily.InterNetwork)
                {
                    IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - Skipping {1} - wrong address family {2}",
                        this, address, address.AddressFamily);
                    continue;
                }

                NetSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - Start connecting to server {1} -> {2}:{3}",
                    this, remoteAddressCandidate, address, dstPort);
                try
                {
                    ar = NetSocket.BeginConnect(address, dstPort, null, null);
                }
                catch (Exception e)
                {
                    IpcLogger.Log(D.ALWAYS,
                        "{0}:AsyncDoClientSideHandshake - Exception while attempting to connect. Exception:{1}", this, e);
                    continue;
                }

                try
                {
                    await Task.Factory.FromAsync(ar, (_) => {
                        NetSocket.EndConnect(ar);
                    });

                    connected = true;
                    try
                    {
                        RemoteIpAddress = NetSocket.RemoteEndPoint;
                    }
                    catch
                    {
                    }
                    break;
                }
                catch (Exception exc)
                {
                    IpcLogger.Log(D.ALWAYS,
                        "{0}:AsyncDoClientSideHandshake - Couldn't connect to {1}. Exception:{2}, will try another address...",
                        this, address, exc);
                    continue;
                }
            }

            // Failed connecting to any of the IP Addresses given my m3network for the remote endpoint
            if (!connected)
            {
                IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake - All connect attempts failed", this);

                throw new Exception("All connect attempts failed");
            }

            HandshakeReqMessage handshakeMsg =  new HandshakeReqMessage(
                    new BELLALIN.IPC.Fields.UserInfo()
                {
                    WcsApplication = MyIpcSocket.Conf.LocalIdentity.FriendlyName,
                    Ipaddress = ((IPEndPoint)NetSocket.LocalEndPoint).Address,
                    Instance = MyIpcSocket.Conf.LocalIdentity.InstanceId,
                    HttpStatus = HttpStat.HTTP_NO,
                    Encryption = MyIpcSocket.Conf.IsEncrypted
                });
                 
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.CONN,
                         "===> {0} (msgId: 0x{1:x16}, {2}, sock:N/A, size:{3}, comments: ClientSideHandshake)",
                         handshakeMsg.MessageType, handshakeMsg.MessageId,
                         remoteAddressCandidate,
                         handshakeMsg.SerializedSize);

            await AsyncSendMessage(handshakeMsg);

            IPCAddress resolvedRemoteAddress = null;

             if (MyIpcSocket.Conf.LocalIdentity.AppType == ApplicationTypes.ACOM_APP)
            {
                ACOMHandshakeRspMessage.Header ackMsgHeader = new ACOMHandshakeRspMessage.Header(0, false);
                byte[] tempBuf = new byte[ackMsgHeader.SerializedSize];
                await AsyncReceiveExact(tempBuf);
                ackMsgHeader.DeSerialize(tempBuf);

                tempBuf = new byte[ackMsgHeader.BodySize];
                await AsyncReceiveExact(tempBuf);
                ACOMHandshakeRspMessage ackMsg = new ACOMHandshakeRspMessage(0);
                ackMsg.DeserializeBody(tempBuf, ackMsgHeader);

                if (ackMsg.GlobalHttpUsage)
                {
                    throw new IPCException("Global HTTP Flag not supported");
                }

                // Accomadate for fixed instance ID when it hasnt been resolved on the ACOM level in CFM
                if(LocalIpcAddress.InstanceId != 0 && LocalIpcAddress.InstanceId != ackMsg.AgentGUID)
                {
                    throw new IPCException("Global GUID is not approved, re-register with GUID 0");
                }

                // Update the socket configuration with the new Instance ID
                if (LocalIpcAddress.InstanceId == 0)
                {
                    LocalIpcAddress = new IPCAddress(ApplicationTypes.ACOM_APP, ackMsg.AgentGUID, MyCounter);
                    IpcLogger.Log(D.ALWAYS, "{0}:EnumDoAddressingRequest - New ACOM GUID: {1}", this, ackMsg.AgentGUID);

                }
               
                resolvedRemoteAddress = new IPCAddress(ApplicationTypes.FRAMEWORK_APP, 1, MyCounter);
            }
            else
            {
                HandshakeRspMessage.Header ackMsgHeader = new HandshakeRspMessage.Header(0, false, false);
                byte[] tempBuf = new byte[ackMsgHeader.SerializedSize];
                await AsyncReceiveExact(tempBuf);
                ackMsgHeader.DeSerialize(tempBuf);

                tempBuf = new byte[ackMsgHeader.BodySize];
                await AsyncReceiveExact(tempBuf);
                HandshakeRspMessage ackMsg = new HandshakeRspMessage();
                ackMsg.DeserializeBody(tempBuf, ackMsgHeader);
                // Okay, we've got what we need

                // Close the connection if the server rejects it
                if (!ackMsg.AcceptConn)
                {
                    throw new IPCException("IPC Connection Refused");
                }

                //make sure auxillary options are not set otherwise - not supported 
                if (ackMsg.GlobalHttpUsage)
                {
                    throw new IPCException("Global HTTP Flag not supported");
                }
                if (ackMsg.UserInfo.Encryption)
                {
                    throw new IPCException("Encryption not supported");
                }

                ApplicationTypes actualApplicationType = ApplicationTypesHandler.GetApplicationTypeByServiceName(ackMsg.UserInfo.WcsApplication.Trim());
                resolvedRemoteAddress = new IPCAddress(actualApplicationType, (int)ackMsg.UserInfo.Instance, this.MyCounter);
            }

            switch (remoteAddressCandidate.AddrType)
            {
                case AddrType.TCP_ADDR:
                    if(!await MyIpcSocket.AsyncUponRemoteAddressResolved(false,this, RemoteIpcAddress, resolvedRemoteAddress))
                        throw new IPCException("The server connection wasn't locally permitted, connected twice?");
                    break;
                
                case AddrType.APP_ADDR:
                    if (!resolvedRemoteAddress.Equals(remoteAddressCandidate))
                        throw new IPCException("Wrong server identity resolvedRemoteAddress=" + (resolvedRemoteAddress != null ? resolvedRemoteAddress.ToString() : null) + ", remoteAddressCandidate=" + (remoteAddressCandidate != null ? remoteAddressCandidate.ToString() : null));
                    
                    if (RemoteIpcAddress.IsDefaultAppAddress) // relocate addresses, we don't want to share the IpcConnection instance across servers
                        if (!await MyIpcSocket.AsyncUponRemoteAddressResolved(false, this, RemoteIpcAddress, resolvedRemoteAddress))
                            throw new IPCException("The server connection wasn't locally permitted, connected twice?");

                    break;
                
                default:
                    throw new IPCException("Unknown address type.");

            }

            RemoteIpcAddress = resolvedRemoteAddress;
            SetToString();

            IpcLogger.Log(D.ALWAYS, "{0}:AsyncDoClientSideHandshake(IPCAddress) - Successfully connected to {1}", this, remoteAddressCandidate);


            // if we are conencted to an IPCEnum application then do addressing with it 
            if (resolvedRemoteAddress.AppType == ApplicationTypes.ENUMERATOR_APP &&
                MyIpcSocket.Directory.getNonResolvedAddress(resolvedRemoteAddress) == null && ((MyIpcSocket.Conf.InitLevel & IPCInitLevel.IPCRegister) > 0))
            {
                    await AsyncDoAddressingRequest();
            }
            
        }



        /// <summary>
        /// Async do message exchange for enumerator address resolution for all know applications
        /// </summary>
       internal async Task AsyncDoAddressingRequest(IPCAddress unknownAddress = null)
        {
            IPCAddress addr = (unknownAddress != null) ? unknownAddress : RemoteIpcAddress;
            IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER, 
                "{0}:AsyncDoAddressingRequest - address: {1} ", this, addr);

            FieldsContainerMessage msg = MyIpcSocket.ConstructAddressingRequest(addr);
            IpcLogger.DumpAsXml(msg, addr, string.Format("{0}:AsyncDoAddressingRequest", this), false);
            await AsyncSendMessage(msg);
            FieldsContainerMessage resp = await AsyncReceiveFieldsContainerMessage();
            IpcLogger.DumpAsXml(resp, resp.Sender, string.Format("{0}:AsyncDoAddressingRequest", this), true);
            // load all of the services it tells me about 
            foreach (AbstractField f in resp[FID.IPC_DUMP_SERVICES] ?? new LinkedList<AbstractField>())
            {
                EmbeddedMessageField m = new EmbeddedMessageField(f);
                IPCAddress svcaddr = null;
                try
                {
                    svcaddr = IpcRegisteredAddress.GetValueFromMessage(m.Value);
                    if (svcaddr == null) // address that is used for discovery - should not be stored
                        continue;
                    System.Net.IPAddress svchost = new System.Net.IPAddress(IpcApplicationIpAddress.GetValueFromMessage(m.Value));
                    uint svcport = IpcApplicationIpPort.GetValueFromMessage(m.Value);
                    string svcname = IpcAddressNameport.GetValueFromMessage(m.Value);
                    bool svcactive = IpcApplicationActive.GetValueFromMessage(m.Value) == 1;
                    if (svcname == null || svcname.Length == 0)
                        continue;
                    MyIpcSocket.Directory.storeServiceLocation(svcaddr, svcname, (int)svcport, svcactive);

                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.BUFFER,
                        "{0}:AsyncDoAddressingRequest - stored service location - {1} --> {2}:{3} (active={4})",
                        this, svcaddr, svcname,  svcport, svcactive);
                }
                catch (Exception e)
                {
                    IpcLogger.Log(BELLALIN.Interfaces.Logging.DebugLevelType.ALWAYS,
                                  "{0}:AsyncDoAddressingRequest - Error reading service information {1} ", e, svcaddr);
                }
            }
            MyIpcSocket.IsRegistered = true;
        }

        #endregion
    }
}
