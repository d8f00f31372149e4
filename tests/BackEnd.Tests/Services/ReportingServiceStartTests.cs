using System.Diagnostics;
using System.IO;
using Privatia.BELLALIN.ClientServices.AppControl;
using Xunit;

namespace BackEnd.Tests.Services
{
    /// <summary>007 started as its README says: /console and mono-service; a switch it does not know is refused.</summary>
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

        [Fact]
        public void AnUnknownSwitchIsRefused()
        {
            Assert.False(new ClientServiceStartup().ParseApplicationArguments(new[] { "/start" }));
        }
    }
}
