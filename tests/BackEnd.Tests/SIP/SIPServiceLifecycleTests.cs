using Xunit;

namespace BackEnd.Tests.SIP
{
    /// <summary>026 host on ports 50610-50612: before Initialize, a refused Initialize, Destruct, Enter.</summary>
    public class SIPServiceLifecycleTests
    {
        const string NotInitialized = "PJSIPWrapper is not initialized.";

        [Fact]
        public void OperationsNeedInitialize_SrtpNeedsItsCertificate_DestructEndsIt_EnterStopsTheHost()
        {
            using (var host = new SIPHost(50610))
            {
                Assert.Equal("SIPService.Connect Error while connecting SIP. " + NotInitialized,
                    (string)host.Get("Connect/?vcsIp=127.0.0.1:50613&callId=c&agentId=a&personId=p&listenOnly=false")["ErrorDescription"]);
                Assert.False((bool)host.Get("IsAudioDeviceExist")["IsSuccessful"]);

                var refused = host.Get("Initialize/?isPredictiveDialing=false&transport=0&rtpStartPort=4000&isSRTPAgent=true&SRTPcaCertificateName=No%20Such%20CA");
                Assert.Equal(3, (int)refused["ErrorCode"]);
                Assert.False((bool)refused["IsSuccessful"]);
                Assert.Contains(NotInitialized, (string)host.Get("GetIPAddress")["ErrorDescription"]);

                Assert.True((bool)host.Initialize()["IsSuccessful"]);
                Assert.True((bool)host.Get("GetIPAddress")["IsSuccessful"]);
                Assert.True((bool)host.Get("Destruct")["IsSuccessful"]);
                Assert.Contains(NotInitialized, (string)host.Get("GetMicrophoneVolume")["ErrorDescription"]);
                // Destruct released the SIP port: a new Initialize takes it again.
                Assert.True((bool)host.Initialize()["IsSuccessful"]);

                Assert.Contains("SIPService stopped.", host.Stop());
            }
        }
    }
}
