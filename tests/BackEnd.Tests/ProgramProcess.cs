using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace BackEnd.Tests
{
    /// <summary>
    /// A copy of a built program in a temporary folder that is also %ProgramData% (so LogsDir is
    /// Dir/BELLALIN/Logs), run under Mono. Dispose stops a console program with Enter, kills what
    /// still runs and deletes the folder.
    /// </summary>
    public class ProgramProcess : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));
        public readonly string ExePath;
        public string BaseUrl;
        public Process Process;
        protected int StopMilliseconds = 10000;
        private string monoPath;

        public ProgramProcess(string exe)
        {
            ExePath = Path.Combine(Dir, exe);
            Directory.CreateDirectory(Dir);
        }

        /// <summary>Copies the exe and its changed config from the test's bin folder, which is then the program's MONO_PATH.</summary>
        public void CopyFromTestBin(Func<string, string> changeConfig)
        {
            monoPath = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(monoPath, Path.GetFileName(ExePath)), ExePath);
            File.WriteAllText(ExePath + ".config", changeConfig(File.ReadAllText(Path.Combine(monoPath, Path.GetFileName(ExePath) + ".config"))));
        }

        /// <summary>Copies a project's build folder (of the test's configuration) and changes the exe's config.</summary>
        public void CopyBuild(string project, Func<string, string> changeConfig)
        {
            var testDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string built = Path.Combine(testDir.Parent.Parent.Parent.Parent.Parent.FullName, project, "bin", testDir.Parent.Name, testDir.Name);
            foreach (var file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Dir, file.Substring(built.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(ExePath + ".config", changeConfig(File.ReadAllText(ExePath + ".config")));
        }

        /// <summary>Runs the program from Dir with the Mono environment; a console program's input and output are redirected.</summary>
        public ProcessStartInfo StartInfo(string program, string arguments, bool console = true)
        {
            var info = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = console,
                RedirectStandardOutput = console,
                WorkingDirectory = Dir
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (monoPath != null) info.EnvironmentVariables["MONO_PATH"] = monoPath;
            info.EnvironmentVariables["ProgramData"] = Dir;
            return info;
        }

        public ProcessStartInfo MonoStartInfo(string arguments, bool console = true)
        {
            return StartInfo("mono", "\"" + ExePath + "\" " + arguments, console);
        }

        /// <summary>Starts the program and waits for its first line, which says it "started".</summary>
        protected void StartAndWaitForStarted(ProcessStartInfo info, int milliseconds = 20000)
        {
            Process = Process.Start(info);
            Task<string> line = Process.StandardOutput.ReadLineAsync();
            if (!line.Wait(milliseconds) || line.Result == null || !line.Result.Contains("started"))
            {
                throw new InvalidOperationException(Path.GetFileName(ExePath) + " did not start: " + (line.IsCompleted ? line.Result : "timeout"));
            }
        }

        public string Get(string pathAndQuery)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString(BaseUrl + pathAndQuery);
            }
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

        /// <summary>The text of a file the program may still be writing.</summary>
        public static string ReadShared(string file)
        {
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return reader.ReadToEnd();
            }
        }

        public virtual void Dispose()
        {
            if (Process != null && !Process.HasExited)
            {
                if (Process.StartInfo.RedirectStandardInput)
                {
                    Process.StandardInput.WriteLine();
                    Process.WaitForExit(StopMilliseconds);
                }
                if (!Process.HasExited) Process.Kill();
                Process.WaitForExit(5000);
            }
            try { Directory.Delete(Dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
