using System.Collections.Concurrent;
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
