using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.ClientUploadsService;
using Xunit;

namespace BackEnd.Tests.Uploads
{
    /// <summary>009 started as its README says: mono-service and /install (/console: UploadsServiceTests).</summary>
    public class UploadsServiceStartTests
    {
        [Fact]
        public void MonoService_RunsTheUploaderUntilTerm()
        {
            using (var service = new UploadsProcess("http://localhost:50510"))
            {
                string lockFile = Path.Combine(service.Dir, "service.lock");
                Process.Start(service.StartInfo("mono-service", "-l:" + lockFile + " -d:" + service.Dir + " " + service.ExePath)).WaitForExit(10000);
                try
                {
                    Assert.True(ProgramProcess.WaitFor(() => File.Exists(lockFile) && service.Log.Contains("virtual directory not set")));
                }
                finally
                {
                    if (File.Exists(lockFile)) Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit(5000);
                }
                Assert.True(ProgramProcess.WaitFor(() => !File.Exists(lockFile) && service.Log.Contains("ClientUploadsService stopped")));
            }
        }

        [Fact]
        public void Install_ReachesTheInstallerWith009sNames()
        {
            var startup = new ClientServiceStartup();
            Assert.True(startup.ParseApplicationArguments(new[] { "/install" }));
            var installer = new ClientUploadsServiceInstaller();
            startup.Start(installer, new ClientServiceAppStartup(), "/opt/uploads/uploads.exe");

            Assert.NotNull(Assert.IsType<TransactedInstaller>(installer.Parent).Context);
            var service = installer.Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("BELLALINClientUploadsService", service.ServiceName);
            Assert.Equal(new[] { "BITS" }, service.ServicesDependedOn);
        }
    }
}
