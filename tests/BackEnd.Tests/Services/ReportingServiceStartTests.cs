using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Privatia.BELLALIN.ClientReportingService;
using Privatia.BELLALIN.ClientServices.AppControl;
using Xunit;

namespace BackEnd.Tests.Services
{
    /// <summary>007 started as its README says: /console, mono-service, /install and /uninstall.</summary>
    public class ReportingServiceStartTests
    {
        [Fact]
        public void Console_AnswersUntilEnter()
        {
            using (var reporting = new ReportingProcess(50400).StartConsole())
            {
                Assert.Equal("false", reporting.Get("WriteLine/?message=x&applicationName=none&logId=1"));

                reporting.Process.StandardInput.WriteLine();
                Assert.True(reporting.Process.WaitForExit(10000));
                Assert.Contains("ClientReportingService stopped.", reporting.Process.StandardOutput.ReadToEnd());
                Assert.False(reporting.Answers());
            }
        }

        [Fact]
        public void MonoService_StartsTheServiceAndStopsOnTerm()
        {
            using (var reporting = new ReportingProcess(50401))
            {
                string lockFile = Path.Combine(reporting.Dir, "service.lock");
                Process.Start(reporting.StartInfo("mono-service", "-l:" + lockFile + " -d:" + reporting.Dir + " " + reporting.ExePath)).WaitForExit(10000);

                try
                {
                    Assert.True(ProgramProcess.WaitFor(() => File.Exists(lockFile) && reporting.Answers()));
                    Assert.Equal("false", reporting.Get("WriteLine/?message=x&applicationName=none&logId=1"));
                }
                finally
                {
                    if (File.Exists(lockFile)) Process.Start("kill", File.ReadAllText(lockFile).Trim()).WaitForExit(5000);
                }
                Assert.True(ProgramProcess.WaitFor(() => !File.Exists(lockFile) && !reporting.Answers()));
            }
        }

        [Theory]
        [InlineData("/install", true)]
        [InlineData("/uninstall", true)]
        [InlineData("/start", false)]
        public void InstallSwitches_ReachTheInstallerWith007sNames(string option, bool accepted)
        {
            var startup = new ClientServiceStartup();
            Assert.Equal(accepted, startup.ParseApplicationArguments(new[] { option }));
            if (!accepted) return;

            var installer = new ClientReportingServiceInstaller();
            startup.Start(installer, new ClientReportingAppStartup(), "/opt/reporting/reporting.exe");

            Assert.NotNull(Assert.IsType<TransactedInstaller>(installer.Parent).Context);
            var service = installer.Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("BELLALINClientReportingService", service.ServiceName);
            Assert.Equal("BELLALIN Client Reporting Service", service.DisplayName);
            Assert.Equal(new[] { "NetMan" }, service.ServicesDependedOn);
            Assert.Equal(ServiceAccount.LocalSystem, installer.Installers.OfType<ServiceProcessInstaller>().Single().Account);
        }
    }
}
