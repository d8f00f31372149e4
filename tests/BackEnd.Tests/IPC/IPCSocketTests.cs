using System.Collections.Concurrent;
using System.Threading.Tasks;
using BELLALIN.IPC;
using BELLALIN.Types;
using Xunit;
using static BackEnd.Tests.IPC.IpcTestHelpers;

namespace BackEnd.Tests.IPC
{
    /// <summary>Ports 50200-50209.</summary>
    public class IPCSocketTests
    {
        [Fact]
        public void TwoSockets_Connect_ExchangeMessages_Disconnect_AndShutDown()
        {
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 3, 50201));
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 8));
            Bounded(() =>
            {
                server.Start();
                client.Start();
                try
                {
                    IPCAddress serverAddress = client.Connect("127.0.0.1", 50201, Wait);
                    Assert.Equal(new IPCAddress(ApplicationTypes.CIS, 3), serverAddress);

                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO).Append(new AgentFirstName("Dana")), serverAddress);
                    ReceivedEnvelope request = ReadNext(server);
                    Assert.Equal(new IPCAddress(ApplicationTypes.TP, 8), request.senderAddress);
                    Assert.Equal(new IPCAddress(ApplicationTypes.TP, 8), request.message.Sender);
                    Assert.Equal("Dana", Text(request.message, AgentFirstName._fid));

                    server.Send(new FieldsContainerMessage(MessageTypes.ECHO_ACK).Append(new AgentLastName("Levi")), request.senderAddress);
                    ReceivedEnvelope reply = ReadNext(client);
                    Assert.Equal(MessageTypes.ECHO_ACK, reply.message.MessageType);
                    Assert.Equal("Levi", Text(reply.message, AgentLastName._fid));

                    client.Disconnect(serverAddress);
                    Assert.Equal(MessageTypes.IPC_CONNECTION_LOST, ReadNext(server).message.MessageType);
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                }
            });
        }

        [Fact]
        public void AutoReadMode_DeliversToTheSink()
        {
            var received = new BlockingCollection<ReceivedEnvelope>();
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 5, 50202, received.Add));
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 9));
            Bounded(() =>
            {
                server.Start();
                client.Start();
                try
                {
                    IPCAddress serverAddress = client.Connect("127.0.0.1", 50202, Wait);
                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO).Append(new AgentFirstName("Dana")), serverAddress);
                    Assert.True(received.TryTake(out ReceivedEnvelope envelope, Wait));
                    Assert.Equal("Dana", Text(envelope.message, AgentFirstName._fid));
                    Assert.Throws<IPCException>(() => server.BeginRead());
                    client.Disconnect(serverAddress);
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                }
            });
        }

        [Fact]
        public void Connect_FromAnUnknownApplicationType_FailsAtOnce()
        {
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 6, 50203));
            var client = new IPCSocket(Conf(ApplicationTypes.UNKNOWN_APP, 1));
            Bounded(() =>
            {
                server.Start();
                client.Start();
                try
                {
                    var watch = System.Diagnostics.Stopwatch.StartNew();
                    Assert.ThrowsAny<System.Exception>(() => client.Connect("127.0.0.1", 50203, Wait));
                    Assert.True(watch.ElapsedMilliseconds < Wait / 2, "waited for the timeout");
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                }
            });
        }

        [Fact]
        public void Send_ThatFailsWhileWriting_AndBind_PastItsTimeout_Fail()
        {
            var server = new IPCSocket(Conf(ApplicationTypes.CIS, 12, 50204));
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 13));
            // A host name that does not resolve: the bind never completes.
            IPCConfiguration unresolved = Conf(ApplicationTypes.CIS, 14, 50205);
            unresolved.LocalHostname = "unresolved.invalid";
            unresolved.BindTimeout = 2000;
            var listener = new IPCSocket(unresolved);
            Bounded(() =>
            {
                server.Start();
                client.Start();
                try
                {
                    Assert.Throws<IPCException>(() => listener.Start());
                    IPCAddress serverAddress = client.Connect("127.0.0.1", 50204, Wait);
                    // A message parsed from bytes is sealed: writing it, which appends the IPC postfix, fails.
                    var echo = new FieldsContainerMessage(MessageTypes.ECHO);
                    var bytes = new byte[echo.SerializedSize];
                    int offset = 0;
                    echo.Serialize(bytes, ref offset);
                    var send = Task.Run(() => client.Send(new FieldsContainerMessage(bytes), serverAddress));
                    Assert.Throws<System.AggregateException>(() => send.Wait(Wait));
                }
                finally
                {
                    client.ShutDown();
                    server.ShutDown();
                    listener.ShutDown();
                }
            });
        }

        [Fact]
        public void Send_ToAnUnknownAddressWithNoPeerToAsk_FailsInsteadOfHanging()
        {
            var client = new IPCSocket(Conf(ApplicationTypes.TP, 10));
            Bounded(() =>
            {
                client.Start();
                try
                {
                    var e = Assert.Throws<IPCException>(() =>
                        client.Send(new FieldsContainerMessage(MessageTypes.ECHO), new IPCAddress(ApplicationTypes.CIS, 99)));
                    Assert.Contains("no peer", e.Message);
                }
                finally
                {
                    client.ShutDown();
                }
            });
        }
    }
}
