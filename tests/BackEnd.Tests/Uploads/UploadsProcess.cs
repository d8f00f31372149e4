using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BackEnd.Tests.Uploads
{
    /// <summary>
    /// A copy of 009's exe and its shipped config (connector URL and upload timer set by the test) in a
    /// temporary folder that is also %ProgramData%, so LogsDir is Dir/BELLALIN/Logs; run under Mono.
    /// </summary>
    public sealed class UploadsProcess : IDisposable
    {
        private const string Exe = "Privatia.BELLALIN.ClientUploadsService.exe";

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
        public Process Process;

        public UploadsProcess(string connectorUrl)
        {
            Directory.CreateDirectory(Dir);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, Exe), ExePath);
            string config = File.ReadAllText(Path.Combine(bin, Exe + ".config"))
                .Replace("http://localhost:49071", connectorUrl)
                .Replace("\"UploadTimerIntervalInMilliseconds\" value=\"180000\"", "\"UploadTimerIntervalInMilliseconds\" value=\"300\"");
            File.WriteAllText(ExePath + ".config", config);
        }

        public string ExePath { get { return Path.Combine(Dir, Exe); } }

        public string Log
        {
            get
            {
                string logs = Path.Combine(Dir, "BELLALIN", "Logs", "UploadsService");
                if (!Directory.Exists(logs)) return "";
                return string.Concat(Directory.GetFiles(logs).Select(f =>
                {
                    using (var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return reader.ReadToEnd();
                }));
            }
        }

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
        public UploadsProcess StartConsole()
        {
            Process = Process.Start(StartInfo("mono", "\"" + ExePath + "\" /console"));
            Task<string> line = Process.StandardOutput.ReadLineAsync();
            if (!line.Wait(20000) || line.Result == null || !line.Result.Contains("started"))
            {
                throw new InvalidOperationException("009 did not start: " + (line.IsCompleted ? line.Result : "timeout"));
            }
            return this;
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
