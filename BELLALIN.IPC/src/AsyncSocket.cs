/*
 * Provides a thread-based socket base class in which each Begin method wraps its arguments in an
 * IPCAsyncReq, posts it as a WorkerThreadMsg onto a queue, and returns that request as the
 * IAsyncResult. The main thread runs the derived class's Run, and a second thread drains the
 * Callbacks queue one action at a time. Init must be called first, from a thread other than the
 * main one, to start both threads and move State from PENDING to RUNNING; application requests are
 * refused in any other state. Synchronous wrappers block on the request's wait handle and then
 * call the matching End method, which rethrows any stored exception.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types.Performance;

///<summary>
/// This is a very basic non-optimized socket with Async API to be served within IPC
///</summary>
namespace BELLALIN.IPC
{ 
    public abstract class AsyncSocket
    {
        // Abstract API
        protected abstract void Run();
        /// <summary>
        /// Consulted by BeginSend to swap a default application address for a specific one.
        /// </summary>
        public abstract ServicesDirectory Directory { get; }

        //True if socket is gone
        internal bool ShutDownFlag { get; private set; }

        /// <summary>
        /// Moves from PENDING to RUNNING in Init and from RUNNING to CLOSE in Destroy.
        /// </summary>
        protected STATE State { get; set; }
        
        /// <summary>
        /// Lock held by Init and PostMessage so that a state check and the start or enqueue that
        /// follows it happen together.
        /// </summary>
        private object MySyncObject { get; set; }

        /// <summary>
        /// Messages posted with internalMessage set land here and are accepted in any State.
        /// </summary>
        protected BlockingCollection<WorkerThreadMsg> InternalRequestsQueue { get; set; }

        /// <summary>
        /// Messages from the public Begin methods and ShutDown land here and are accepted only
        /// while State is RUNNING.
        /// </summary>
        protected BlockingCollection<WorkerThreadMsg> ApplicationRequestsQueue { get; set; }

        // This loop will take notifications from RecvProcessWorker directly from a specialized queue
        // and dispatch all pending notifications per TCP request
        // This thread is basically the equilvelent of A function with WndProc
        protected Thread CallBackThread { get; set; }

        // Called by the 2 worker threads (IO and testWorker)
        internal void EnqueueCallBack(Action a)
        {
            // A null action is dropped, and once ShutdownRequest has set the flag every new
            // callback is discarded silently instead of throwing.
            if ((a == null) || ShutDownFlag)
                return;

            // Before Init, and after Destroy when the flag is not set, the state check throws
            // instead.
            if (State != STATE.RUNNING)
                throw new InvalidOperationException(string.Format("The socket is in invalid state(1) - {0}", State));
            Callbacks.Add(a);
        }

        /// <summary>
        /// Drained in FIFO order by CallBackDispatcherMain on CallBackThread, so callbacks run one
        /// at a time and never concurrently.
        /// </summary>
        protected BlockingCollection<Action> Callbacks { get; set; }

        /// <summary>
        /// Empty sentinel that Destroy enqueues; the dispatcher stops when it takes this exact
        /// instance, compared by reference, so callbacks queued before it still run.
        /// </summary>
        private Action ShutDownAction { get; set; }

        //These variable are not thread safe and will be passed to the threads on creation but will not be modified by the threads.
        protected Thread MainThread { get; set; }   

        internal void CallBackDispatcherMain()
        {             
            // Times each callback so that a running average of callback duration can be logged.
            MovingAverage mvgAvg = new MovingAverage(1000);
            while (true)
            {
                Action callback;
                // Waits up to 10 seconds (10*1000 ms). An empty wait only logs a keep-alive and
                // loops, so the thread lives until the sentinel arrives.
                if(!Callbacks.TryTake(out callback, 10*1000))
                {
                    IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:CallBackDispatcherMain - Keep Alive ", this);
                    continue;
                }
                    
                // Any action queued after the sentinel is never executed.
                if (callback == ShutDownAction)
                    break;

                mvgAvg.StartTimeSample();
                // Exceptions from a callback are swallowed so one failing callback cannot end the
                // dispatcher thread.
                try
                {
                    callback();
                }
                catch
                {
                }
                mvgAvg.EndTimeSample();

                //128 is power of 2 - compiler should optimize this.
                if (mvgAvg.NumOfSamples % 128 == 0)
                {
                    IpcLogger.Log(DebugLevelType.VERBOS, "CallBackDispatcherMain Avg = {0}", mvgAvg.Avg);
                }
            }
        }       

        /// <summary>
        /// Only allocates the queues and creates both threads unstarted; nothing runs until Init.
        /// </summary>
        protected AsyncSocket(IPCConfiguration conf)
        {
            if ((conf.AutoReadMode) && (conf.Sink == null))
                throw new InvalidOperationException("AutoReadMode is set but callback is null");      

            Conf = conf;          
            MySyncObject = new object();
            Callbacks = new BlockingCollection<Action>();
            InternalRequestsQueue = new BlockingCollection<WorkerThreadMsg>();
            ApplicationRequestsQueue = new BlockingCollection<WorkerThreadMsg>();
            ShutDownAction = new Action(() => { });
            State = STATE.PENDING;
            
            // The lambda defers the virtual Run call to the new thread, so the derived class is
            // fully constructed by the time it executes.
            MainThread = new Thread(() => { Run(); });
            MainThread.Name = "IPCSocket.MainThread";

            CallBackThread = new Thread(() => { CallBackDispatcherMain(); });
            CallBackThread.Name = "IPCSocket.CallBackThread";
        }
        
        internal IPCConfiguration Conf { get; set; }

        /// <summary>
        /// Only sets the flag, which makes EnqueueCallBack drop new callbacks; no thread or queue
        /// is stopped here.
        /// </summary>
        protected void ShutdownRequest()
        {
            ShutDownFlag = true;
        }

        public void CheckThread(bool shouldBeMain, string tagOnFailure = null)
        {
            // Compares "current thread is MainThread" with shouldBeMain. For example,
            // CheckThread(false) called on MainThread evaluates true != false, which is a
            // mismatch.
            if (Thread.CurrentThread.ManagedThreadId == MainThread.ManagedThreadId != shouldBeMain)
            {
                // Without a tag a mismatch throws; with a tag it only logs a warning and returns.
                if (string.IsNullOrEmpty(tagOnFailure))
                {
                    throw new InvalidOperationException(
                        "Wrong Thread - Back to the whiteboard and redesign your architecture.");
                }
                else
                    IpcLogger.Log(DebugLevelType.WARNING,
                        "AsyncSocket.CheckThread({0}) {1}", shouldBeMain, tagOnFailure);
            }
        }

        /// <summary>
        /// Must run off the main thread and only once, because a second call finds State no longer
        /// PENDING and throws. The callback thread starts before the main thread, and State becomes
        /// RUNNING while the lock is still held, so an application PostMessage waiting on the lock
        /// sees RUNNING.
        /// </summary>
        protected virtual void Init()
        {
            lock (MySyncObject)
            {
                CheckThread(false);
                if (State != STATE.PENDING)
                    throw new InvalidOperationException(string.Format("The socket is in invalid state(2) - {0}", State));
                CallBackThread.Start();
                MainThread.Start();
                State = STATE.RUNNING;
            }
        }

        /// <summary>
        /// Must run on MainThread, since CheckThread(true) throws otherwise. It does nothing unless
        /// State is RUNNING.
        /// </summary>
        protected virtual void Destroy()
        {
            CheckThread(true);
                if (State != STATE.RUNNING)
                    return;

                // Queued behind every earlier callback, so those callbacks run before the
                // dispatcher exits.
                Callbacks.Add(ShutDownAction);

            // Blocks until the dispatcher has taken the sentinel. Only then is State set to CLOSE,
            // which makes later ShutDown calls return at once.
            CallBackThread.Join();
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Destroy - Callback task exited", this);

            State = STATE.CLOSE;
        }                

        /// <summary>
        /// One queued request: the operation kind and, for every kind except shutdown, the
        /// IPCAsyncReq that carries its arguments and completion.
        /// </summary>
        protected class WorkerThreadMsg
        {
            public enum MsgType
            {
                MT_BIND,
                MT_SHUTDOWN,
                MT_SEND,
                MT_READ,
                MT_CONNECT,
                MT_DISCONNECT,
                MT_TASK
            }

            public MsgType msgType;
            public IPCAsyncReq appReq;
            public WorkerThreadMsg(MsgType mt)
            {
                msgType = mt;
                appReq = null;
            }
        }

        /// <summary>
        /// Wraps a Task in an MT_TASK message so that it travels through the same queues as other
        /// requests.
        /// </summary>
        protected void PostMessage(Task t, bool internalMessage = false)
        {
            var msg = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_TASK);
            msg.appReq = new IPCTaskReq(t);
            PostMessage(msg, internalMessage);
        }

        protected void PostMessage(WorkerThreadMsg msg, bool internalMessage = false)
        {
            lock (MySyncObject)
            {
                // Internal messages bypass the state check, so they can be posted before Init or
                // after the socket has closed.
                if( (State != STATE.RUNNING) && (!internalMessage) )
                    throw new InvalidOperationException(string.Format("The socket is in invalid state(3) - {0}", State));

                if (internalMessage)
                    InternalRequestsQueue.Add(msg);
                else
                    ApplicationRequestsQueue.Add(msg);
            }
        }


        protected enum STATE
        {
            PENDING,
            RUNNING,
            CLOSE
        }

        /// <summary>
        /// Any result not derived from IPCAsyncReq, including null, raises IPCException. Otherwise
        /// a stored ReqException is rethrown, and a request without one returns normally.
        /// </summary>
        private void EndSimple(IAsyncResult ar)
        {
            if (!(ar is IPCAsyncReq))
                throw new IPCException("Wrong type of result object (must be derived from IPCAsyncReq).");

            IPCAsyncReq req = (IPCAsyncReq)ar;
            if (req.ReqException != null)
                throw req.ReqException;

        }

        public void Join()
        {
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Join - Waiting for main task to finish...", this);
            MainThread.Join();
            IpcLogger.Log(DebugLevelType.DEBUG, "{0}:Join - End...", this);
        }

        /// <summary>
        /// With sync set, this must be called off MainThread, because it then joins MainThread and
        /// a thread joining itself would wait forever. MT_SHUTDOWN goes to the application queue,
        /// so the call throws if State is PENDING.
        /// </summary>
        public void ShutDown(bool sync = true)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:ShutDown - State: {1}", this, State);

            if (State == STATE.CLOSE)
                return;

            if(sync)
                CheckThread(false);

            var req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_SHUTDOWN);            
            PostMessage(req);

            // Asynchronous callers return right after posting, and nothing waits for the main
            // thread.
            if (!sync)
                return;

            Join();
            IpcLogger.Log(DebugLevelType.INFO, "{0}:ShutDown - Main task exited", this);
        }

        public IAsyncResult BeginBind(AsyncCallback callback = null, object state = null)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:BeginBind - InternalRequestsQueue.Count={1}", this, InternalRequestsQueue.Count);

            WorkerThreadMsg req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_BIND);            
            var bindReq = new IPCBindReq(this, callback, state);
            req.appReq = bindReq;
            PostMessage(req);

            // The returned IPCBindReq is the object that EndBind and Bind wait on.
            return req.appReq;
        }

        public void EndBind(IAsyncResult ar)
        {
            EndSimple(ar);
        }

        /// <summary>
        /// On timeout the bind request stays queued and may still complete later.
        /// </summary>
        public void Bind(int timeout)
        {
            CheckThread(false);
            IAsyncResult r = BeginBind();
            if (!r.AsyncWaitHandle.WaitOne(timeout))
                throw new IPCException("Timeout");
            EndBind(r);
        }
             

        /// <summary>
        /// Wraps the message and destination into a new SendParams and defers to the overload
        /// below.
        /// </summary>
        public IAsyncResult BeginSend(FieldsContainerMessage msg, IPCAddress dst, AsyncCallback callback = null, object state = null)
        {
            SendParams p = new SendParams();
            p.msg = msg;
            p.ipcDst = dst;
            return BeginSend(p, callback, state);
        }

        public IAsyncResult BeginSend(SendParams sp, AsyncCallback callback = null, object state = null)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:BeginSend - {1},  InternalRequestsQueue.Count={2}", this, sp, InternalRequestsQueue.Count);

            if( (sp.ipcDst == null) || (sp.ipcDst.AddrType != AddrType.APP_ADDR))
                throw new IPCException("Destination is null or not APP_ADDR, use connect to resolve the remote server application address.");

            //Sending with logical address -
            //1. The name exists in my cache Db -> I'll take the server to connect to from my cached Db.
            //2. Name doesn't exist in cached Db -> nothing to do - how come I had an handle to that object?
            if( sp.ipcDst.IsDefaultAppAddress && Directory.Contains(sp.ipcDst.AppType) )
            {
                // Reached only for a default address whose AppType is in the Directory; a default
                // address of an unknown type is posted unchanged. A null lookup fails the send
                // before anything is queued.
                var convertedAddr = Directory.getSpecificAddressForDefaultAddress(sp.ipcDst.AppType);
                if (convertedAddr == null)
                    throw new IPCException(string.Format("Cannot resolve specific address out of {0} default address.", sp.ipcDst.AppType));

                // Replaces the destination on the SendParams that the IPCSendReq below receives.
                sp.ipcDst = convertedAddr;
                IpcLogger.Log(DebugLevelType.VERBOS, "{0}:BeginSend - converted SendParams - {1}", this, sp);

            }

            WorkerThreadMsg req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_SEND);
            IPCSendReq newSendReq = new IPCSendReq(this, sp, callback, state);
            req.appReq = newSendReq;
            PostMessage(req);
            return req.appReq;
        }

        public void EndSend(IAsyncResult ar)
        {
            // A result that is not an IPCSendReq becomes null here, so EndSimple reports it as the
            // wrong type.
            EndSimple(ar as IPCSendReq);
        }

        public void Send(FieldsContainerMessage msg, IPCAddress address)
        {
            CheckThread(false);

            SendParams p = new SendParams();
            p.msg = msg;
            p.ipcDst = address;

            IAsyncResult ar = BeginSend(p, null, null);
            // Waits without a timeout, unlike Bind and Connect.
            ar.AsyncWaitHandle.WaitOne();
            EndSend(ar);
        }

        public void Send(SendParams sp)
        {
            CheckThread(false);
            IAsyncResult ar = BeginSend(sp);
            ar.AsyncWaitHandle.WaitOne();
            EndSend(ar);
        }

        /// <summary>
        /// In AutoReadMode manual reads are refused; __BeginRead skips this check.
        /// </summary>
        public IAsyncResult BeginRead(AsyncCallback callback = null, object state = null)
        {
            if (Conf.AutoReadMode)
                throw new IPCException("Cannot start read manually in auto mode");
            return __BeginRead(callback, state);
        }

        /// <summary>
        /// Same as BeginRead but without the AutoReadMode check, and it passes a new, empty
        /// ReadParams.
        /// </summary>
        protected IAsyncResult __BeginRead(AsyncCallback callback = null, object state = null)
        {
            var p = new ReadParams();
            return BeginRead(p, callback, state);
        }

        public IAsyncResult BeginRead(ReadParams p, AsyncCallback callback = null, object state = null)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:BeginRead - {1}, InternalRequestsQueue.Count={2}", this, p, InternalRequestsQueue.Count);
           
            WorkerThreadMsg req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_READ);

            IPCReadReq newReadReq = new IPCReadReq(this, p, callback, state);
            req.appReq = newReadReq;
            PostMessage(req);

            return req.appReq;
        }

        public ReceivedEnvelope EndRead(IAsyncResult ar)
        {
            EndSimple(ar);
            // Returns the envelope held by the completed IPCReadReq; EndSimple has already thrown
            // if the request failed.
            return (ar as IPCReadReq).envelope;
        }

        public ReceivedEnvelope Read()
        {
            CheckThread(false);
            // The cast selects the ReadParams overload and passes null parameters, unlike
            // __BeginRead, which passes a new ReadParams.
            IAsyncResult ar = BeginRead((ReadParams)null, null, null);
            ar.AsyncWaitHandle.WaitOne();
            return EndRead(ar as IPCReadReq);
        }

        public IAsyncResult BeginDisconnect(IPCAddress p, AsyncCallback callback = null, object state = null)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:BeginDisconnect - addr:{1},  InternalRequestsQueue.Count={2}", this, p, InternalRequestsQueue.Count);

            WorkerThreadMsg req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_DISCONNECT);

            IPCDisconnectReq newReq = new IPCDisconnectReq(this, p, callback, state);
            req.appReq = newReq;
            PostMessage(req);
            return req.appReq;
        }

        public void EndDisconnect(IAsyncResult ar)
        {
            EndSimple(ar);
        }

        public void Disconnect(IPCAddress a)
        {
            CheckThread(false);
            IAsyncResult ar = BeginDisconnect(a);
            ar.AsyncWaitHandle.WaitOne();
            EndDisconnect(ar as IPCDisconnectReq);
        }

        public IAsyncResult BeginConnect(ConnectParams cp, AsyncCallback callback, object state)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:BeginConnect - params:{1}, InternalRequestsQueue.Count={2}", this, cp, InternalRequestsQueue.Count);
            WorkerThreadMsg req = new WorkerThreadMsg(WorkerThreadMsg.MsgType.MT_CONNECT);

            IPCConnectReq newConnectReq = new IPCConnectReq(this, cp, callback, state);
            req.appReq = newConnectReq;
            PostMessage(req);
            return req.appReq;
        }

        /// <summary>
        /// Convenience overload that takes no callback or state.
        /// </summary>
        public IAsyncResult BeginConnect(string hostname, int port)
        {
            ConnectParams cp = new ConnectParams();
            cp.ipcDst = new IPCAddress(hostname, port);
            return BeginConnect(cp, null, null);
        }

        public IPCAddress EndConnect(IAsyncResult ar)
        {
            EndSimple(ar);
            // The remote address comes from the completed IPCConnectReq.
            return (ar as IPCConnectReq).RemoteAddress;
        }

        /// <summary>
        /// A timeout of -1 waits indefinitely. On timeout IPCException is thrown and the posted
        /// request is not withdrawn.
        /// </summary>
        public IPCAddress Connect(IPCAddress a, int milliSecondsTimeout = -1)
        {
            CheckThread(false);

            ConnectParams cp = new ConnectParams();
            cp.ipcDst = a;
            IAsyncResult ar = BeginConnect(cp, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(milliSecondsTimeout))
                throw new IPCException("Timeout");

            return EndConnect(ar);
        }

        /// <summary>
        /// Same as Connect(IPCAddress, int), built from a host and port, but without CheckThread.
        /// </summary>
        public IPCAddress Connect(string hostname, int port, int milliSecondsTimeout = -1)
        {
            ConnectParams cp = new ConnectParams();
            cp.ipcDst = new IPCAddress(hostname, port);
            IAsyncResult ar = BeginConnect(cp, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(milliSecondsTimeout))
                throw new IPCException("Timeout");

            return EndConnect(ar);
        }

        /// <summary>
        /// Waits without a timeout.
        /// </summary>
        public IPCAddress Connect(ConnectParams cp)
        {
            IAsyncResult ar = BeginConnect(cp, null, null);
            ar.AsyncWaitHandle.WaitOne();
            return EndConnect(ar);
        }
    }
}
