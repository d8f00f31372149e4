/*
 * Represents asynchronous IPC operations as IAsyncResult objects that carry an operation kind, the
 * owning AsyncSocket, an optional user callback and state. Each request completes once. Completion
 * sets a flag, releases the wait handle, and, when there is a callback, queues it on the socket
 * rather than running it in place. Error completion stores the exception before completing, so
 * waiters and the callback can read ReqException. Each subclass adds its own parameters or results
 * and assigns them just before calling the base completion. The parameter classes describe each
 * operation for logging, and InternalLogger forwards an ILogger interface to the static IpcLogger.
 */
using System;
using System.Threading;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC
{
	public abstract class IPCAsyncReq : IAsyncResult
	{
		internal enum OpType { BIND, CONNECT, ACCEPT, READ, SEND, DISCONNECT, TASK }

        private readonly AsyncCallback _callback= null;
        /// <summary>
        /// Set by CompleteIo. Because it is a manual-reset event, it stays signalled, so any later
        /// wait on AsyncWaitHandle returns at once.
        /// </summary>
        private readonly ManualResetEventSlim _handle;
        private readonly AsyncSocket _socket;
        private readonly object _state;
        /// <summary>
        /// Volatile, so a completion made on one thread is visible to IsCompleted readers on other
        /// threads without a lock.
        /// </summary>
        private volatile bool _isCompleted;

		internal OpType _opType;

        private Exception _reqEx = null;

		private long _ttl = -1;

		internal IPCAsyncReq(OpType opType, AsyncSocket s, AsyncCallback callback = null, object state = null)
		{
			_socket = s;
			_opType = opType;
			// Environment.TickCount is an int count of milliseconds since system start, so elapsed
			// time is a later TickCount minus Age.
			Age = Environment.TickCount;
			_state = state;
			
			_handle = new ManualResetEventSlim();
			_callback = callback;
		}

		public Exception ReqException
		{
			get
			{
				return _reqEx;
			}
			set
			{
				_reqEx = value;
			}
		}

		public long Ttl
		{
			get
			{
				return _ttl;
			}

			set
			{
				_ttl = value;
			}
		}

		public long Age { get; set;}

		public object AsyncState
		{
			get
			{
				return _state;
			}
		}

		public WaitHandle AsyncWaitHandle
		{
			get 
			{
				return _handle.WaitHandle;
			}
		}

		public bool CompletedSynchronously
		{
			get
			{
				// Reported as false for every request, whatever path completed it.
				return false;
			}
		}

		public bool IsCompleted
		{
			get 
			{
				return _isCompleted;
			}

			set
			{
				_isCompleted = value;
			}
		}

		/// <summary>
		/// Sets the flag and the event, then hands the callback to the socket's queue. A second
		/// call throws IPCException. With no callback the socket is never touched.
		/// </summary>
		internal void CompleteIo()
		{
			if (!IsCompleted)
			{
				IsCompleted = true;
				_handle.Set();

				try
				{
					// sockets notifications must be serialized
					if (_callback != null)
						_socket.EnqueueCallBack(() => 
						{
							_callback(this);
						});
				}
				catch { /* ignore user callback exceptions */ }
			}
			else
			{
				throw new IPCException("I/O already completed.");
			}
		}

		/// <summary>
		/// Logs e and stores it in ReqException before CompleteIo, so the callback already sees the
		/// error. When rethrow is true, it completes first and then throws an IPCException wrapping
		/// e. On an already completed request it throws before the rethrow check is reached.
		/// </summary>
		internal void CompleteIoErr(Exception e, bool rethrow = false)
		{
			if (!IsCompleted)
			{
				IpcLogger.WriteException("IPCAsyncReq.CompleteIoErr", e);
				_reqEx = e;
				CompleteIo();
			}
			else
			{
				throw new IPCException("I/O already completed.");
			}

			if (rethrow)
			{
				throw new IPCException("Request execution failure, see inner exception for more details.", e);
			}
		}

		/// <summary>
		/// Completes like CompleteIo, but a repeat call throws IPCShutdownException instead of
		/// IPCException.
		/// </summary>
		internal void CompleteShutdownIo()
		{
			if (!IsCompleted)
			{
				CompleteIo();
				return;
			}

			throw new IPCShutdownException("Shutdown I/O already completed.");
		}

	}

	public class ConnectParams
	{
		public IPCAddress ipcDst;

		public override string ToString()
		{
			return "ConnectParams: ipcDst:" + ipcDst;
		}
	}

	public class ReadParams
	{
		public override string ToString()
		{
			return "ReadParams";
		}
	}

	public class SendParams
	{
		public IPCAddress ipcDst;
		public FieldsContainerMessage msg;

		public override string ToString()
		{
			return "SendParams: ipcDst:" + ipcDst+", msg:" + msg.MessageType;
		}
	}

	public class TaskParams
	{
		public System.Threading.Tasks.Task task;

		public override string ToString()
		{
			return "TaskParams tid:"+task;
		}
	}
    
	public class IPCSendReq : IPCAsyncReq
	{
		internal IPCSendReq(AsyncSocket s, SendParams sendParams, AsyncCallback callback = null, object state = null)
			: base(IPCAsyncReq.OpType.SEND, s, callback, state)
		{
			this.SendParams = sendParams;
		}
		
		public SendParams SendParams { get; set; }
	}

	internal class IPCReadReq : IPCAsyncReq
	{
		public IPCReadReq(AsyncSocket s, ReadParams p, AsyncCallback callback = null, object state = null)
			: base(IPCAsyncReq.OpType.READ, s, callback, state)
		{
            this.readParams = p;
		}
        
        public ReceivedEnvelope envelope;
        public ReadParams readParams;
        
        /// <summary>
        /// The envelope is stored before base completion, so the queued callback and any waiter can
        /// read it.
        /// </summary>
        public void CompleteIo(ReceivedEnvelope envelope)
        {
            this.envelope = envelope;

            base.CompleteIo();
        }
	}

	internal class IPCDisconnectReq : IPCAsyncReq
	{
		public IPCDisconnectReq(AsyncSocket s, IPCAddress ipcAddress, AsyncCallback callback = null, object state = null)
			: base(IPCAsyncReq.OpType.DISCONNECT, s, callback, state)
		{
			IpcAddr = ipcAddress;
		}

		internal IPCAddress IpcAddr { get; set; }
	}

	internal class IPCAcceptReq : IPCAsyncReq
	{
		public System.Net.Sockets.Socket socket;

		public IPCAcceptReq(AsyncSocket s, AsyncCallback callback = null, object state = null)
			: base(OpType.ACCEPT, s, callback, state)
		{
		}
	}

	internal class IPCBindReq : IPCAsyncReq
	{
		public IPCBindReq(AsyncSocket s, AsyncCallback callback = null, object state = null)
			: base(IPCAsyncReq.OpType.BIND, s, callback, state)
		{
		}
	}

    internal class IPCConnectReq : IPCAsyncReq
    {
        public ConnectParams connectParams;
        private IPCAddress remoteAddress;
		private long serverAllocatedGUID;

        public IPCConnectReq(AsyncSocket s, ConnectParams connectParams, AsyncCallback callback = null, object state = null)
			: base(IPCAsyncReq.OpType.CONNECT, s, callback, state)
		{
            this.connectParams = connectParams;
        }

        public IPCAddress RemoteAddress
        {
            get
            {
                return this.remoteAddress;
            }

            set
            {
                this.remoteAddress = value;
            }
        }

        public long ServerAllocatedGUID
        {
            get
            {
                return this.serverAllocatedGUID;
            }

            set
            {
                this.serverAllocatedGUID = value;
            }
        }

        public IPCSendReq AssociatedSendRequest { get; set; }

        /// <summary>
        /// Records the accepted remote address and the server-allocated id before completing, so
        /// RemoteAddress and ServerAllocatedGUID are set when the callback runs.
        /// </summary>
        public void CompleteIo(IPCAddress acceptedConnection, long localInstanceId)
        {
            this.remoteAddress= acceptedConnection;
            this.serverAllocatedGUID = localInstanceId;

            base.CompleteIo();
        }
	}

	internal class IPCTaskReq : IPCAsyncReq
	{
		/// <summary>
		/// No socket or callback is passed. CompleteIo therefore never enqueues anything, and
		/// completion is seen only through IsCompleted or the wait handle.
		/// </summary>
		public IPCTaskReq(System.Threading.Tasks.Task t)
			: base(IPCAsyncReq.OpType.TASK, null)
		{
			taskParams.task = t;
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this object already exists when
		/// the constructor assigns task.
		/// </summary>
		public TaskParams taskParams = new TaskParams();
	}
    
    internal class InternalLogger : BELLALIN.Interfaces.Logging.ILogger
    {
		/// <summary>
		/// Creates the single instance on first use. The second null check inside the lock keeps
		/// two racing threads from both creating one.
		/// </summary>
		internal static BELLALIN.Interfaces.Logging.ILogger getInstance()
        {
            if (internalLogger == null)
            {
                lock (syncLogger)
                {
                    if (internalLogger == null)
                    {
                        internalLogger = new InternalLogger();
                    }
                }
            }

            return internalLogger;
        }

        public DebugLevelType LogLevel { get; set; }

        /// <summary>
        /// Both ForcedLog and Log go to IpcLogger.Log, which filters by IpcLogger.IpcLogLevel. This
        /// object's LogLevel is not consulted.
        /// </summary>
        public void ForcedLog(DebugLevelType level, string format, params object[] args)
        {
            IpcLogger.Log(level, format, args);
        }

        public void Log(DebugLevelType level, string format, params object[] args)
        {
            IpcLogger.Log(level, format, args);
        }

        /// <summary>
        /// Event ids are not supported, so any call throws NotSupportedException.
        /// </summary>
        public void LogEvent(int eventId, params object[] args)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The level argument is dropped. IpcLogger.WriteException passes DEBUG_LEVEL0 to its
        /// logger.
        /// </summary>
        public void LogException(DebugLevelType level, string contextTag, System.Exception ex)
        {
            IpcLogger.WriteException(contextTag, ex);
        }

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        InternalLogger()
        {

        }

        static object syncLogger = new object();
        static BELLALIN.Interfaces.Logging.ILogger internalLogger = null;
    }

}
