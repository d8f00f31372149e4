using System.Net;

namespace BackEnd.Tests.Services
{
    /// <summary>007's exe and its shipped config (with the test's port) as a <see cref="ProgramProcess"/>.</summary>
    public sealed class ReportingProcess : ProgramProcess
    {
        public ReportingProcess(int port) : base("Privatia.BELLALIN.ClientReportingService.exe")
        {
            BaseUrl = "http://localhost:" + port + "/ClientReportingService/";
            CopyFromTestBin(config => config.Replace("\"wcfHttpPort\" value=\"49080\"", "\"wcfHttpPort\" value=\"" + port + "\""));
        }

        /// <summary>Starts the exe with /console and waits for its "started" line.</summary>
        public ReportingProcess StartConsole()
        {
            StartAndWaitForStarted(MonoStartInfo("/console"));
            return this;
        }

        public bool Answers()
        {
            try { Get("WriteLine/?message=x&applicationName=none&logId=0"); return true; }
            catch (WebException) { return false; }
        }
    }
}
