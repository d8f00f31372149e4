using System;
using System.Threading.Tasks;
using BELLALIN.IPC;
using BELLALIN.Types;
using Xunit;

namespace BackEnd.Tests.IPC
{
    internal static class IpcTestHelpers
    {
        public const int Wait = 20000;

        /// <summary>A socket on 127.0.0.1, listening when port is not 0.</summary>
        public static IPCConfiguration Conf(ApplicationTypes type, long instance, int port = 0, Action<ReceivedEnvelope> sink = null)
        {
            return new IPCConfiguration
            {
                LocalIdentity = new IPCAddress(type, instance),
                InitLevel = port != 0 ? IPCInitLevel.IPCListen : IPCInitLevel.IPCInitialService,
                LocalHostname = "127.0.0.1",
                LocalPortToBind = port,
                AutoReadMode = sink != null,
                Sink = sink,
                ConnectTimeout = Wait,
                BindTimeout = Wait,
                AcceptTimeout = Wait
            };
        }

        /// <summary>
        /// Runs the socket calls (which must not run on a socket thread) within a time bound. Tests
        /// disconnect from the connecting side, so no TIME_WAIT is left on a listening port.
        /// </summary>
        public static void Bounded(Action body)
        {
            Assert.True(Task.Run(body).Wait(2 * Wait), "timed out");
        }

        public static ReceivedEnvelope ReadNext(IPCSocket socket)
        {
            var read = Task.Run(() => socket.Read());
            Assert.True(read.Wait(Wait), "no message arrived");
            return read.Result;
        }

        public static string Text(FieldsContainerMessage m, BELLALIN.Types.FID fid)
        {
            return ((BELLALIN.IPC.Fields.StringField)m.GetFirst(fid)).Value;
        }
    }
}
