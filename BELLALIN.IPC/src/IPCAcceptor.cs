/*
 * Binds a listening TCP socket for the owning IPCSocket and hands each accepted connection back to
 * it. The constructor chooses the host and port. AsyncAcceptLoop resolves the host, tries IPv4
 * addresses until one binds, completes or fails the pending IPCBindReq, and then accepts until an
 * accept fails while the owner is shutting down. Dispose closes the listener, which breaks the
 * pending accept, and fails the bind request if it is still outstanding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types.Performance;

namespace BELLALIN.IPC
{
    internal class IPCAcceptor : NetworkConnection, IDisposable
    {
        private bool disposed;

        private IPCSocket IpcSocket { get; set; }

        private Socket ServerSocket { get; set; }

        private IPCAddress SrvAdress { get; set; }

        private string Hostname { get; set; }

        private int Port { get; set; }

        public IPCAcceptor(IPCSocket ipc, IPCBindReq req)
        {
            IpcSocket = ipc;
            BindRequest = req;

            MyToString = "IPCAcceptor(" + IpcSocket.Conf.LocalIdentity?.ToString() + ")";

            // A Directory entry for the local identity takes precedence; only when it is missing
            // are LocalHostname and LocalPortToBind from Conf used.
            var binding = IpcSocket.Directory.getNonResolvedAddress(IpcSocket.Conf.LocalIdentity);
            if(binding == null)
            {
                Hostname = IpcSocket.Conf.LocalHostname;
                Port = IpcSocket.Conf.LocalPortToBind;
                IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:IPCAcceptor - addr {3} not found in Db cache. address to bind from conf object - {1}:{2}", this, Hostname, Port, IpcSocket.Conf.LocalIdentity);
            }
            else
            {
                Hostname = binding.Hostname;
                Port = binding.Port;
                IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:IPCAcceptor - addr {3} found in Db cache. address to bind - {1}:{2}", this, Hostname, Port, IpcSocket.Conf.LocalIdentity);
            }


        }

        private IPCBindReq BindRequest { get; set; }
        private bool IsDisposed { get; set; }
        private string MyToString { get; set; }
        public override string ToString()
        {
            return MyToString;
        }
        public async Task AsyncAcceptLoop()
        {
            LinkedList<IPAddress> addrList;
            if(Hostname=="0.0.0.0")
            {
                IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - ANY ADDR detected", this);
                addrList = new LinkedList<IPAddress>();
                addrList.AddFirst(IPAddress.Any);
            }                              
            else
            {
                // Returns only addresses of Conf.AddressFamily. An empty list leaves isBindOk
                // false, which fails the bind below.
                addrList = await AsyncResolveDns(Hostname, IpcSocket.Conf.AddressFamily);
            }

            // Disposed while the name was resolving: no socket to close, so fail the bind here.
            if (disposed)
            {
                BindRequest.CompleteIoErr(new IPCException("shutdown while binding"), false);
                return;
            }
            
            bool isBindOk = false;
            foreach(var a in addrList)
            { 
                try
                {
                    // Only IPv4 addresses are tried, whatever family was resolved.
                    if (a.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                     
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Using {1}:{2} to bind.", this, a, Port);
                    IPEndPoint localEndPoint = new IPEndPoint(a, Port);
                    ServerSocket = new Socket(IpcSocket.Conf.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                    //Avoid situations when i am the second server binds to the same port after a proccess where was legally bound crashed.
                    ServerSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, true);

                    ServerSocket.Bind(localEndPoint);
                    // Allows a backlog of up to 1000 pending connections.
                    ServerSocket.Listen(1000);

                    isBindOk = true;
                    break;
                }
                catch (Exception ex)
                {
                    IpcLogger.Log(DebugLevelType.ERROR, "{0}:AsyncAcceptLoop ### failed to Bind: {1}:{2} ", this, a, Port);
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Bind exception:{1} ", this, ex);
                    // Closes the partly set-up socket before the next address is tried.
                    ServerSocket?.Close();
                }       
            }

            if (!isBindOk)
            {
                IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Depleted all bind attempts. ", this);
                BindRequest.CompleteIoErr(new IPCException("Error while binding"), false);
                return;
            }

            // Clearing BindRequest after success stops Dispose from failing a bind that has
            // already completed.
            BindRequest.CompleteIo();            
            BindRequest = null;

            while (true)
            {
                Socket replySocket = null;
                try
                {
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Waiting for a connection...", this);
                    replySocket = await ServerSocket.ExAcceptAsync();
                }
                catch (Exception ex)
                {
                    // A failed accept ends the loop only when the owning socket has requested
                    // shutdown; otherwise the failure is logged and accepting continues.
                    if (IpcSocket.ShutDownFlag)
                        break;

                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop ### Error in accept: {1}", this, ex.Message);
                    IpcLogger.WriteException(string.Format("{0}:AsyncAcceptLoop", this), ex);                    
                    continue;
                }


                if (replySocket == null)
                {
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Invalid Remote Socket received in accept.", this);
                    continue;
                }

                try
                {
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Accepted connection from {1}", this, replySocket.RemoteEndPoint);
                    // Each accepted socket goes to the IPCSocket; an exception from that handler
                    // is logged and does not stop accepting.
                    IpcSocket.AsyncUponConnectionAccepted(replySocket);
                }
                catch (Exception ex)
                {
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncAcceptLoop - Error in handler", this, ex);
                }
            }

            IpcLogger.Log(DebugLevelType.VERBOS, "{0}:AsyncAcceptLoop - Exiting...", this);
        }

        /// <summary>
        /// Each close step has its own try block, so a failure in one step does not skip the rest.
        /// </summary>
        public virtual void Dispose()
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:Dispose", this);

            if (!this.disposed)
            {
                if (ServerSocket != null)
                {
                    //Cancel blocking call
                    try { ServerSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both); }
                    catch { }
                    try { ServerSocket.Disconnect(false); }
                    catch { }
                    try { ServerSocket.Close(); }
                    catch { }

                    try
                    {
                        // Fails a bind that is still pending; after a successful bind, BindRequest
                        // is already null.
                        if (BindRequest != null)
                            BindRequest.CompleteIoErr(new IPCException("shutdown while binding"), false);
                    }
                    catch
                    { }
                }

                // AsyncAcceptLoop reads this flag once DNS resolution returns.
                this.disposed = true;
            }
        }

    }
}
