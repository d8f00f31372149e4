using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BackEnd.Tests.Tray
{
    /// <summary>
    /// A copy of the built tray app (008) as a <see cref="ProgramProcess"/>, its config pointed at the
    /// test's connector, on its own Xvfb screen; the log lands in Dir/BELLALIN/Logs/ClientTrayApp.
    /// </summary>
    sealed class TrayProcess : ProgramProcess
    {
        readonly Process xvfb;

        public TrayProcess(string connectorUrl, string windowId) : base("Privatia.BELLALIN.ClientTrayApp.exe")
        {
            CopyBuild("Privatia.BELLALIN.ClientTrayApp", config => config.Replace("http://localhost:49071", connectorUrl));

            // Xvfb picks a free display and writes its number; the screen is also kept in Dir as an XWD file.
            var x = new ProcessStartInfo("Xvfb", "-displayfd 1 -br -nolisten tcp -screen 0 800x600x24 -fbdir " + Dir) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            xvfb = Process.Start(x);
            xvfb.BeginErrorReadLine();
            string display = xvfb.StandardOutput.ReadLine();

            ProcessStartInfo start = MonoStartInfo("/guid=" + windowId, console: false);
            start.EnvironmentVariables["DISPLAY"] = ":" + display;
            Process = Process.Start(start);
        }

        public string Log()
        {
            string folder = Path.Combine(Dir, "BELLALIN", "Logs", "ClientTrayApp");
            if (!Directory.Exists(folder)) return string.Empty;
            return ReadShared(Directory.GetFiles(folder).Single());
        }

        /// <summary>Waits until the log holds the text.</summary>
        public bool Logged(string text, int milliseconds = 20000)
        {
            return WaitFor(() => Log().Contains(text), milliseconds);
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

        public override void Dispose()
        {
            base.Dispose();
            if (!xvfb.HasExited) xvfb.Kill();
            xvfb.WaitForExit(5000);
        }
    }
}
