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
        private static FieldsContainerMessage Command(ulong id, string command)
        {
            return new FieldsContainerMessage(MessageTypes.USER_CMD)
                .Append(new IpcMessageId(id))
                .Append(new IpcUserArgument("$0"))
                .Append(new IpcUserValue(command));
        }

        [Fact]
        public void ProbingCommands_ComeBackAsUserResponses_AndLeaveTheApplicationsReadPending()
        {
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 6, 50211));
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 11));
            Bounded(() =>
            {
                server.Start();
                client.Start();
                try
                {
                    IPCAddress serverAddress = client.Connect("127.0.0.1", 50211, Wait);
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
                        FieldsContainerMessage response = ReadNext(client).message;
                        Assert.Equal(MessageTypes.USER_RESPONSE, response.MessageType);
                        Assert.Equal(id, response.MessageId);
                        string text = Text(response, ErrorMessage._fid);
                        Assert.StartsWith("[[", text);
                        Assert.Contains(pair[1], text);
                    }

                    Assert.False(applicationRead.IsCompleted);
                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO), serverAddress);
                    Assert.True(applicationRead.Wait(Wait));
                    Assert.Equal(MessageTypes.ECHO, applicationRead.Result.message.MessageType);
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                }
            });
        }
    }
}
