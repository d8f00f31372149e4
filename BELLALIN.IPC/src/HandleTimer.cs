/*
 * Wraps a System.Threading.Timer as an IAsyncResult. When the timeout elapses, the callback marks
 * it completed and sets an AutoResetEvent, so callers can wait on AsyncWaitHandle.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Wait for timer & signal internal mechanism to finish and allow us to gracefully terminate
    /// </summary>
    internal class HandleTimer : IDisposable, IAsyncResult
    {
        private System.Threading.Timer _timer;
        private bool _isCompleted;
        private string _name;
        protected int _myCounter = 0;
        private AutoResetEvent _handle = new AutoResetEvent(false);
        /// <summary>
        /// The expiry callback signals whatever _handle holds at that moment rather than the
        /// Timer's state object, so a handle assigned here is the one that gets set.
        /// </summary>
        public AutoResetEvent Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }
        
        /// <summary>
        /// Times are in milliseconds, and the default period of -1 makes the timer fire once.
        /// </summary>
        public HandleTimer(int timeout, string name, int period=-1)
        {
            _myCounter += 1;
            _timer = new Timer(UponTimerExpired, _handle, timeout, period);
            _name = name;
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:timer {1} started on {2}", this, this.GetHashCode(), string.Format("{0:HH:mm:ss tt}", DateTime.Now));
        }

        private void UponTimerExpired(object state)
        {
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:timer {1} expired on {2}", this, this.GetHashCode(), string.Format("{0:HH:mm:ss tt}", DateTime.Now));
            _isCompleted = true;
            // An AutoResetEvent releases one waiter per Set and then resets itself.
            _handle.Set();
        }
        public override string ToString()
        {
            return "IPCTimer_" + _myCounter.ToString() + "(" + _name + ")";
        }
        /// <summary>
        /// Stops the timer and reports completion without setting the handle, so threads waiting on
        /// it are not released.
        /// </summary>
        public void Dispose()
        {
            _isCompleted = true;
            _timer.Dispose();
        }
        public object AsyncState
        {
            get { return null; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return _handle; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
        }
    }
}
