using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Task forms of the socket's Begin/End calls. Send and receive report the byte count and the
    /// socket error instead of throwing for a socket error; a closed socket faults the task.
    /// </summary>
    public static class SocketExtensions
    {
        public static Task<Socket> ExAcceptAsync(this Socket s)
        {
            return Task<Socket>.Factory.FromAsync(s.BeginAccept, s.EndAccept, null);
        }

        public static Task<Tuple<int, SocketError>> ExSendAsync(this Socket s, byte[] buffer, int offset, int size, SocketFlags flags)
        {
            var tcs = new TaskCompletionSource<Tuple<int, SocketError>>();
            SocketError beginError;
            IAsyncResult ar = s.BeginSend(buffer, offset, size, flags, out beginError, r => Complete(tcs, () =>
            {
                SocketError err;
                int n = s.EndSend(r, out err);
                return Tuple.Create(n, err);
            }), null);
            if (ar == null)
                tcs.TrySetResult(Tuple.Create(0, beginError));
            return tcs.Task;
        }

        public static Task<Tuple<int, SocketError>> ExReceiveAsync(this Socket s, byte[] buffer, int offset, int size, SocketFlags flags)
        {
            var tcs = new TaskCompletionSource<Tuple<int, SocketError>>();
            SocketError beginError;
            IAsyncResult ar = s.BeginReceive(buffer, offset, size, flags, out beginError, r => Complete(tcs, () =>
            {
                SocketError err;
                int n = s.EndReceive(r, out err);
                return Tuple.Create(n, err);
            }), null);
            if (ar == null)
                tcs.TrySetResult(Tuple.Create(0, beginError));
            return tcs.Task;
        }

        private static void Complete(TaskCompletionSource<Tuple<int, SocketError>> tcs, Func<Tuple<int, SocketError>> end)
        {
            try
            {
                tcs.TrySetResult(end());
            }
            catch (Exception e)
            {
                tcs.TrySetException(e);
            }
        }
    }
}
