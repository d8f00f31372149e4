using System.Threading.Tasks;
using BELLALIN.IPC;
using BELLALIN.Types;
using Xunit;
using static BackEnd.Tests.IPC.IpcTestHelpers;

namespace BackEnd.Tests.IPC
{
    /// <summary>Ports 50210-50219.</summary>
    public class ProbingTests
    {
        private static FieldsContainerMessage Command(ulong id, string command, string argument = null)
        {
            var message = new FieldsContainerMessage(MessageTypes.USER_CMD)
                .Append(new IpcMessageId(id))
                .Append(new IpcUserArgument("$0"))
                .Append(new IpcUserValue(command));
            return argument == null ? message : message.Append(new IpcUserArgument("$1")).Append(new IpcUserValue(argument));
        }

        private static string Response(IPCSocket client, ulong id)
        {
            FieldsContainerMessage response = ReadNext(client).message;
            Assert.Equal(MessageTypes.USER_RESPONSE, response.MessageType);
            Assert.Equal(id, response.MessageId);
            string text = Text(response, ErrorMessage._fid);
            Assert.StartsWith("[[", text);
            return text;
        }

        [Fact]
        public void ProbingCommands_ComeBackAsUserResponses_AndLeaveTheApplicationsReadPending()
        {
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 6, 50211));
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 11));
            // The probed server also holds an outgoing connection, which "ipcc" closes; closing it
            // from the connecting side leaves no TIME_WAIT on a listening port.
            var other = new IPCSocket(Conf(ApplicationTypes.CIS, 7, 50212));
            Bounded(() =>
            {
                server.Start();
                client.Start();
                other.Start();
                try
                {
                    IPCAddress serverAddress = client.Connect("127.0.0.1", 50211, Wait);
                    server.Connect("127.0.0.1", 50212, Wait);
                    Task<ReceivedEnvelope> applicationRead = Task.Run(() => server.Read());

                    var expected = new[]
                    {
                        new[] { "iph", "dcl - Dump current Connections List content." },
                        new[] { "dcl", "[[Close Connection|ipcc TP,11]]" },
                        new[] { "dad", "IPC.Probing.DumpAddressingDirectory ('dad')" },
                        new[] { "dar", "IPC.Probing.DoAddressingRequest ('dar')" },
                    };
                    ulong id = 100;
                    foreach (var pair in expected)
                    {
                        client.Send(Command(++id, pair[0]), serverAddress);
                        Assert.Contains(pair[1], Response(client, id));
                    }

                    Assert.False(applicationRead.IsCompleted);
                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO), serverAddress);
                    Assert.True(applicationRead.Wait(Wait));
                    Assert.Equal(MessageTypes.ECHO, applicationRead.Result.message.MessageType);

                    // Without auto read, commands are handled while the application reads.
                    Task.Run(() => server.Read());
                    client.Send(Command(++id, "ipcc", "CIS,7"), serverAddress);
                    Assert.Contains("Connection socket to CIS,7 was closed.", Response(client, id));
                    Assert.Equal(MessageTypes.IPC_CONNECTION_LOST, ReadNext(other).message.MessageType);
                    client.Disconnect(serverAddress);
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                    other.ShutDown();
                }
            });
        }
    }
}
