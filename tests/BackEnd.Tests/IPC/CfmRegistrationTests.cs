using BELLALIN.IPC;
using BELLALIN.Types;
using Stubs.CFM;
using Xunit;
using static BackEnd.Tests.IPC.IpcTestHelpers;

namespace BackEnd.Tests.IPC
{
    /// <summary>Ports 50220-50229.</summary>
    public class CfmRegistrationTests
    {
        [Fact]
        public void Start_RegistersWithTheCfm_AndSendsThroughTheAddressesItGave()
        {
            var cfm = new CfmStandIn("127.0.0.1", 50221);
            var service = new IPCSocket(Conf(ApplicationTypes.CIS, 4, 50222));
            IPCConfiguration conf = Conf(ApplicationTypes.TP, 12);
            conf.InitLevel = IPCInitLevel.IPCRegister;
            conf.CfmHostname = "127.0.0.1";
            conf.CfmPort = 50221;
            var client = new IPCSocket(conf);
            cfm.Add(new IPCAddress(ApplicationTypes.CIS, 4), "127.0.0.1", 50222);
            Bounded(() =>
            {
                cfm.Start();
                service.Start();
                try
                {
                    Assert.Equal(cfm.Address, client.Start());
                    Assert.True(client.IsRegistered);
                    Assert.Equal(50222, client.Directory.getNonResolvedAddress(new IPCAddress(ApplicationTypes.CIS, 4)).Port);

                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO).Append(new AgentFirstName("Dana")), new IPCAddress(ApplicationTypes.CIS, 4));
                    ReceivedEnvelope first = ReadNext(service);
                    Assert.Equal(new IPCAddress(ApplicationTypes.TP, 12), first.senderAddress);
                    Assert.Equal("Dana", Text(first.message, AgentFirstName._fid));

                    client.Send(new FieldsContainerMessage(MessageTypes.ECHO_ACK), new IPCAddress(ApplicationTypes.CIS, -1));
                    Assert.Equal(MessageTypes.ECHO_ACK, ReadNext(service).message.MessageType);

                    // A configuration notification about that service updates the directory (dbCIS = 16)
                    // and is not handed to the application's pending read.
                    var applicationRead = System.Threading.Tasks.Task.Run(() => client.Read());
                    service.Send(new FieldsContainerMessage(MessageTypes.CONFIG_NOTIFICATION)
                        .Append(new ConfigId("Addressing/ServerTypes/16/Instances/4/active=0")), first.senderAddress);
                    var entry = client.Directory.getNonResolvedAddress(new IPCAddress(ApplicationTypes.CIS, 4));
                    for (int i = 0; i < 100 && entry.Active; i++)
                        System.Threading.Thread.Sleep(100);
                    Assert.False(entry.Active);
                    Assert.False(applicationRead.IsCompleted);
                    client.Disconnect(new IPCAddress(ApplicationTypes.CIS, 4));
                    client.Disconnect(cfm.Address);
                }
                finally
                {
                    client.ShutDown();
                    service.ShutDown();
                    cfm.Dispose();
                }
            });
        }
    }
}
