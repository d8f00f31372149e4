using System.Collections.Concurrent;
using System.IO;
using BackEnd.Tests.Connector;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests.Installation
{
    /// <summary>023 started as its README says (/console): its connector, its REST service, certificates.</summary>
    public class InstallationServiceTests
    {
        [Fact]
        public void Console_PublishesComponentStatusOnItsInstallationHub_StopsOnEnter()
        {
            using (var service = new InstallationProcess(50550))
            {
                service.Serve("updates/ClientServices.xml", InstallationProcess.UpdateList("Agent.msi 1.0.0.0"));
                service.Serve("updates/Agent.msi", "msi");
                service.Start();
                var received = new BlockingCollection<string>();
                using (var connection = new HubConnection(service.ConnectorUrl + "/"))
                {
                    IHubProxy hub = connection.CreateHubProxy("InstallationHub");
                    hub.On<JObject>("ComponentUpdateStatus", data => received.Add(data["ComponentName"] + " " + data["Status"]));
                    Assert.True(connection.Start().Wait(20000));
                    Assert.True(hub.Invoke("RegisterForEvent", "ComponentUpdateStatus").Wait(20000));

                    string version = service.Get("GetServiceVersion");
                    Assert.Contains("\"IsDigitalSignatureAvailable\":true", version);
                    Assert.Contains("\"ServiceVersion\":\"7.0.0.14\"", version);
                    service.Get("SetServerRemoteParameters?" + InstallationProcess.Signed(service.FilesUrl + "updates/") + "&checkUpdatesInterval=5");
                    service.Get("DownloadUpdates");

                    Assert.Equal(new[] { "Agent Verifying", "Agent Downloading", "Agent Downloaded" }, new[] { received.Next(), received.Next(), received.Next() });
                }
                service.Process.StandardInput.WriteLine();
                Assert.True(service.Process.WaitForExit(15000));
                Assert.Contains("ClientInstallationService stopped.", service.Process.StandardOutput.ReadToEnd());
            }
        }

        [Fact]
        public void Certificates_DownloadedIntoTheServiceFolderWhenNewer_NotOverTheSigningKey_ServiceMsiCopiedFromDownloads()
        {
            using (var service = new InstallationProcess(50553).Start())
            {
                string cert = Path.Combine(service.Dir, "new.cer");
                string query = "DownloadCertificate?CertificateFilePath=" + service.FilesUrl + "certs/&CertificateFileName=";
                service.Serve("certs/new.cer", "first");
                service.Get(query + "new.cer&CertificateDate=2026-01-01");
                service.Serve("certs/new.cer", "second");
                service.Get(query + "new.cer&CertificateDate=2026-01-01");
                Assert.Equal("first", File.ReadAllText(cert));
                service.Get(query + "new.cer&CertificateDate=2026-02-01");
                Assert.Equal("second", File.ReadAllText(cert));

                Assert.Equal(500, service.Status(query + "../new.cer&CertificateDate=2026-03-01"));
                Assert.False(File.Exists(Path.Combine(service.Dir, "..", "new.cer")));

                // The key that verifies the signed calls stays as it was.
                service.Serve("certs/bellalin.touchpoint.ds.cer", "other key");
                Assert.Equal(500, service.Status(query + "bellalin.touchpoint.ds.cer&CertificateDate=2026-03-01"));
                Assert.Contains("\"IsDigitalSignatureAvailable\":true", service.Get("GetServiceVersion"));

                // The self-update folder as an earlier download left it.
                Directory.CreateDirectory(Path.Combine(service.Downloads, "ClientInstallationService"));
                Directory.CreateDirectory(Path.Combine(service.Dir, "home", "Downloads"));
                File.WriteAllText(Path.Combine(service.Dir, "home", "Downloads", "BELLALINClientInstallationService.msi"), "msi");
                Assert.Equal("false", service.Get("IsUpdateDownloaded"));
                Assert.Equal("true", service.Get("CopyServiceMsiToLocalDownloads?msiName="));
                Assert.Equal("true", service.Get("IsUpdateDownloaded"));
            }
        }
    }
}
