using System;

namespace BELLALIN.IPC
{
    public class IPCException : Exception
    {
        public IPCException(string message) : base(message) { }

        public IPCException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Raised for a request that was completed by the socket's shutdown.
    /// </summary>
    public class IPCShutdownException : IPCException
    {
        public IPCShutdownException(string message) : base(message) { }
    }
}
