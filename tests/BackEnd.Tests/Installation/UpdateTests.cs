using System.IO;
using System.Linq;
using Xunit;

namespace BackEnd.Tests.Installation
{
    /// <summary>023's downloads and installs from an update server on 127.0.0.1.</summary>
    public class UpdateTests
    {
        [Fact]
        public void DownloadUpdates_FetchesWhatTheRegistryLacksOrTheServerRenewed_PastAFailedDownload()
        {
            using (var service = new InstallationProcess(50560))
            {
                string updates = service.FilesUrl + "updates/";
                service.Installed("Agent", "1.0.0.0");
                // Lost.msi is listed but not served.
                service.Serve("updates/ClientServices.xml", InstallationProcess.UpdateList("Agent.msi 1.0.0.0", "Lost.msi 1.0.0.0", "Recorder.msi 2.0.0.0"));
                service.Serve("updates/ClientInstallationService/ClientInstallationService.xml", InstallationProcess.UpdateList("BELLALINClientInstallationService.msi 3.0.0.0"));
                service.Serve("updates/ClientInstallationService/BELLALINClientInstallationService.msi", "msi");
                service.Serve("updates/Agent.msi", "msi");
                service.Serve("updates/Recorder.msi", "2.0");
                service.Start();

                service.Get("SetServerRemoteParameters?" + InstallationProcess.Signed(updates) + "&checkUpdatesInterval=5");
                Assert.Contains("\"ServerRemoteUri\" value=\"" + updates + "\"", service.Config);
                Assert.Contains("\"CheckUpdatesInterval\" value=\"5\"", service.Config);

                Assert.Equal("{\"DownloadFailuresList\":[\"Lost\"],\"IsComponentUpdateDownloaded\":true,\"IsServiceUpdateDownloaded\":true}", service.Get("DownloadUpdates"));
                Assert.Equal("\"{BELLALINClientInstallationService :Downloaded|Agent :UpToDate|Lost :DownloadFailed|Recorder :Downloaded}\"", service.Get("GetComponentsUpdateStatus"));
                Assert.False(File.Exists(Path.Combine(service.Downloads, "Agent.msi")));
                Assert.True(File.Exists(Path.Combine(service.Downloads, "ClientInstallationService", "BELLALINClientInstallationService.msi")));

                service.Serve("updates/ClientServices.xml", InstallationProcess.UpdateList("Agent.msi 1.0.0.0", "Lost.msi 1.0.0.0", "Recorder.msi 2.1.0.0"));
                service.Serve("updates/Recorder.msi", "2.1");
                service.Get("DownloadUpdates");
                Assert.Equal("2.1", File.ReadAllText(Path.Combine(service.Downloads, "Recorder.msi")));
                Assert.Contains("Recorder.msi\" version=\"2.1.0.0\"", File.ReadAllText(Path.Combine(service.Downloads, "ClientServices.xml")));
            }
        }

        [Fact]
        public void InstallComponentsUpdates_StopsTheServiceAndRunsMsiexecPerMsi_ReportsFailures_WaitsForTheUpdateList()
        {
            using (var service = new InstallationProcess(50563))
            {
                string list = InstallationProcess.UpdateList("BELLALINClientReportingService.msi 1.0.0.0 usesWCF=\"true\" installParameters=\"LOGS=1\"", "Broken.msi 1.0.0.0");
                service.Serve("updates/ClientServices.xml", list);
                service.Serve("updates/ClientInstallationService/ClientInstallationService.xml", "<objectsList><wcfConfig><usingHttps>false</usingHttps>" +
                    "<wcfHttpPort>49082</wcfHttpPort><wcfHttpsPort>%WCF_HTTPS_PORT%</wcfHttpsPort></wcfConfig></objectsList>");
                service.Serve("updates/BELLALINClientReportingService.msi", "msi");
                service.Serve("updates/Broken.msi", "msi");
                service.Start();
                service.Get("SetServerRemoteParameters?" + InstallationProcess.Signed(service.FilesUrl + "updates/") + "&checkUpdatesInterval=5");
                service.Get("DownloadUpdates");

                // While the update list cannot be read nothing is installed, and the downloads stay.
                File.Delete(Path.Combine(service.Dir, "www", "updates", "ClientServices.xml"));
                Assert.Equal("[]", service.Get("InstallComponentsUpdates?keepLegacyProduct=1"));
                Assert.Equal("", service.Calls);
                service.Serve("updates/ClientServices.xml", list);

                Assert.Equal("[\"Broken\"]", service.Get("InstallComponentsUpdates?keepLegacyProduct=1"));

                string[] calls = service.Calls.Split('\n');
                string reporting = "msiexec.exe /i " + Path.Combine(service.Downloads, "BELLALINClientReportingService.msi") + " MSIRESTARTMANAGERCONTROL=Disable /L*V ";
                Assert.Equal("net.exe stop BELLALINClientReportingService", calls[0]);
                Assert.StartsWith(reporting, calls[1]);
                Assert.EndsWith("BELLALINClientReportingService.log /qn /norestart LOGS=1 USING_HTTPS=false WCF_HTTP_PORT=49082 CC_KEEPLEGACY602=Yes", calls[1]);
                Assert.EndsWith("Broken.log /qn /norestart CC_KEEPLEGACY602=Yes", calls.Single(c => c.Contains("Broken.msi")));
                Assert.Empty(Directory.GetFiles(service.Downloads, "*.msi"));
            }
        }

        [Fact]
        public void SignedOperations_RefuseABadSignature_InstallEachNewVersion()
        {
            using (var service = new InstallationProcess(50566))
            {
                string updates = service.FilesUrl + "updates/";
                service.Serve("updates/ClientServices.xml", InstallationProcess.UpdateList("Agent.msi 1.0.0.0"));
                service.Serve("updates/Agent.msi", "msi");
                service.Start();

                string forged = InstallationProcess.Signed(updates, tampered: true) + "&checkUpdatesInterval=5";
                Assert.Equal(500, service.Status("SetServerRemoteParameters?" + forged));
                Assert.Equal(500, service.Status("DownloadAndInstallComponentUpdates?" + forged));
                Assert.Contains("\"ServerRemoteUri\" value=\"\"", service.Config);

                // Right after the service's own installation nothing is installed, and later installs still run.
                string signed = InstallationProcess.Signed(updates) + "&checkUpdatesInterval=5";
                service.Get("DownloadAndInstallServiceSelfUpdate?" + signed + "&justDownloadedAndStarted=true");
                Assert.Equal("", service.Calls);
                service.Get("DownloadAndInstallComponentUpdates?" + signed);
                Assert.Single(service.Calls.Split('\n'), c => c.Contains("Agent.msi"));

                service.Installed("Agent", "1.0.0.0");
                service.Serve("updates/ClientServices.xml", InstallationProcess.UpdateList("Agent.msi 1.1.0.0"));
                service.Get("DownloadAndInstallComponentUpdates?" + signed);
                Assert.Equal(2, service.Calls.Split('\n').Count(c => c.Contains("Agent.msi")));
            }
        }
    }
}
