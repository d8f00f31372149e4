using System;
using System.Diagnostics;
using System.IO;

namespace BackEnd.Tests.Recording
{
    /// <summary>An Xvfb X display for ffmpeg's x11grab, stopped on Dispose.</summary>
    public sealed class RecordingDisplay : IDisposable
    {
        private readonly Process xvfb;
        public readonly string Name;

        public RecordingDisplay(int number)
        {
            Name = ":" + number;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", Name + " -screen 0 640x480x24 -nolisten tcp") { UseShellExecute = false });
            if (!ProgramProcess.WaitFor(() => File.Exists("/tmp/.X11-unix/X" + number) || xvfb.HasExited, 10000) || xvfb.HasExited)
            {
                throw new InvalidOperationException("Xvfb did not start on " + Name);
            }
        }

        /// <summary>Duration of a video file in seconds as ffprobe reads it.</summary>
        public static double Duration(string file)
        {
            var probe = Process.Start(new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + Path.GetFullPath(file) + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            string output = probe.StandardOutput.ReadToEnd();
            probe.WaitForExit(10000);
            return double.Parse(output.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            if (!xvfb.HasExited)
            {
                xvfb.Kill();
                xvfb.WaitForExit(5000);
            }
        }
    }
}
