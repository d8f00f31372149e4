using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace BackEnd.Tests.Tray
{
    /// <summary>
    /// A copy of the built tray app (008) with its config pointed at the test's connector, run
    /// under Mono on its own Xvfb screen; %ProgramData% is the copy's folder, so the log lands in
    /// Dir/BELLALIN/Logs/ClientTrayApp.
    /// </summary>
    sealed class TrayProcess : IDisposable
    {
        const string Exe = "Privatia.BELLALIN.ClientTrayApp.exe";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tray-" + Guid.NewGuid().ToString("N"));
        readonly Process xvfb;
        public readonly Process App;

        public TrayProcess(string connectorUrl, string windowId)
        {
            var testDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            string built = Path.Combine(testDir.Parent.Parent.Parent.Parent.Parent.FullName, "008_Privatia", "bin", testDir.Parent.Name, testDir.Name);
            Directory.CreateDirectory(Dir);
            foreach (var file in Directory.GetFiles(built))
                File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            string config = Path.Combine(Dir, Exe + ".config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("http://localhost:49071", connectorUrl));

            // Xvfb picks a free display and writes its number; the screen is also kept in Dir as an XWD file.
            var x = new ProcessStartInfo("Xvfb", "-displayfd 1 -br -nolisten tcp -screen 0 800x600x24 -fbdir " + Dir) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            xvfb = Process.Start(x);
            xvfb.BeginErrorReadLine();
            string display = xvfb.StandardOutput.ReadLine();

            var start = new ProcessStartInfo("mono", Exe + " /guid=" + windowId) { WorkingDirectory = Dir, UseShellExecute = false };
            start.EnvironmentVariables["DISPLAY"] = ":" + display;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["ProgramData"] = Dir;
            App = Process.Start(start);
        }

        public string Log()
        {
            string folder = Path.Combine(Dir, "BELLALIN", "Logs", "ClientTrayApp");
            if (!Directory.Exists(folder)) return string.Empty;
            using (var stream = new FileStream(Directory.GetFiles(folder).Single(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>Waits until the log holds the text.</summary>
        public bool Logged(string text, int milliseconds = 20000)
        {
            for (int waited = 0; !Log().Contains(text); waited += 200)
            {
                if (waited >= milliseconds) return false;
                Thread.Sleep(200);
            }
            return true;
        }

        /// <summary>Share of lit (non-black) pixels of a screen rectangle, read from Xvfb's XWD screen file.</summary>
        public double Lit(int left, int top, int width, int height)
        {
            byte[] xwd;
            using (var stream = new FileStream(Path.Combine(Dir, "Xvfb_screen0"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                xwd = new byte[stream.Length];
                stream.Read(xwd, 0, xwd.Length);
            }
            Func<int, int> field = i => (xwd[i * 4] << 24) | (xwd[i * 4 + 1] << 16) | (xwd[i * 4 + 2] << 8) | xwd[i * 4 + 3];
            int pixels = field(0) + field(19) * 12, bytesPerLine = field(12), bytesPerPixel = field(11) / 8;
            int lit = 0;
            for (int y = top; y < top + height; y++)
                for (int x = left; x < left + width; x++)
                {
                    int at = pixels + y * bytesPerLine + x * bytesPerPixel;
                    if (xwd[at] != 0 || xwd[at + 1] != 0 || xwd[at + 2] != 0) lit++;
                }
            return (double)lit / (width * height);
        }

        public void Dispose()
        {
            if (!App.HasExited) App.Kill();
            App.WaitForExit(5000);
            if (!xvfb.HasExited) xvfb.Kill();
            xvfb.WaitForExit(5000);
            try { Directory.Delete(Dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
