using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace BackEnd.Tests.Services
{
    /// <summary>
    /// A copy of 007's exe and its shipped config (with the test's port) in a temporary folder that
    /// is also %ProgramData%, so LogsDir is Dir/BELLALIN/Logs; run under Mono.
    /// </summary>
    public sealed class ReportingProcess : IDisposable
    {
        private const string Exe = "Privatia.BELLALIN.ClientReportingService.exe";

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl;
        public Process Process;

        public ReportingProcess(int port)
        {
            BaseUrl = "http://localhost:" + port + "/ClientReportingService/";
            Directory.CreateDirectory(Dir);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, Exe), Path.Combine(Dir, Exe));
            string config = File.ReadAllText(Path.Combine(bin, Exe + ".config"));
            File.WriteAllText(Path.Combine(Dir, Exe + ".config"), config.Replace("\"wcfHttpPort\" value=\"49080\"", "\"wcfHttpPort\" value=\"" + port + "\""));
        }

        public string ExePath { get { return Path.Combine(Dir, Exe); } }

        public ProcessStartInfo StartInfo(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Dir
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
            info.EnvironmentVariables["ProgramData"] = Dir;
            return info;
        }

        /// <summary>Starts the exe with /console and waits for its "started" line.</summary>
        public ReportingProcess StartConsole()
        {
            Process = Process.Start(StartInfo("mono", "\"" + ExePath + "\" /console"));
            Task<string> line = Process.StandardOutput.ReadLineAsync();
            if (!line.Wait(20000) || line.Result == null || !line.Result.Contains("started"))
            {
                throw new InvalidOperationException("007 did not start: " + (line.IsCompleted ? line.Result : "timeout"));
            }
            return this;
        }

        public string Get(string pathAndQuery)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString(BaseUrl + pathAndQuery);
            }
        }

        public bool Answers()
        {
            try { Get("WriteLine/?message=x&applicationName=none&logId=0"); return true; }
            catch (WebException) { return false; }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            for (int waited = 0; !condition(); waited += 200)
            {
                if (waited >= milliseconds) return false;
                Thread.Sleep(200);
            }
            return true;
        }

        public void Dispose()
        {
            if (Process != null && !Process.HasExited)
            {
                Process.StandardInput.WriteLine();
                if (!Process.WaitForExit(10000)) Process.Kill();
            }
        }
    }
}
