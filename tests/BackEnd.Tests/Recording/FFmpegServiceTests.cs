using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ScreenRecordingService;
using Xunit;

namespace BackEnd.Tests.Recording
{
    /// <summary>018's FFmpegService in-process, recording an Xvfb display with ffmpeg's x11grab.</summary>
    [Collection("Logger.Instance")]
    public class FFmpegServiceTests
    {
        static readonly string Temp = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));

        static FFmpegServiceTests()
        {
            // Defaults.RecDir is %Temp%\Privatia\ScreenRecordingService\Recordings, fixed on first use.
            Environment.SetEnvironmentVariable("Temp", Temp);
        }

        internal static CallRecordingParams Call(string callId, string fileName, string compatibleCallId = "")
        {
            return new CallRecordingParams { CallId = callId, FileName = fileName, CompatibleCallId = compatibleCallId, MediaType = "Chat", CallDir = "Incoming", AgentLoginName = "agent7" };
        }

        [Fact]
        public void CallsShareOneRecording_TheLastStopMovesVideoAndDescriptionToRecDir()
        {
            using (var display = new RecordingDisplay(650))
            {
                FFmpegRecorder.Input = "-f x11grab -i " + display.Name;
                var service = new FFmpegService(new ManualResetEvent(false), "rec-w1");

                var started = service.StartRecording(new[] { Call("11", "rec-a"), Call("12", "rec-a", "99") });
                Assert.Equal(new[] { "11", "12" }, started.Select(s => s.CallId));
                Assert.True(started.All(s => s.IsRecording) && service.IsRecording());
                Thread.Sleep(1500);
                // A call that starts while ffmpeg runs joins its recording, with its offset into the video.
                Assert.Equal("13", service.StartRecording(new[] { Call("13", "rec-b") }).Single().CallId);

                var stopped = service.StopRecording(1700000000000, new[] { "11", "404" });
                Assert.Equal("11", stopped.Single().CallId);
                Assert.False(stopped.Single().IsRecording);
                // Ended calls stay listed while their recording goes on; CallId is the compatible id.
                Assert.Equal(new[] { "99:True", "13:True", "11:False" }, service.CallsRecordingStatus.Select(s => s.CallId + ":" + s.IsRecording));
                Assert.Empty(Directory.GetFiles(Defaults.RecDir));

                Thread.Sleep(1000);
                Assert.Equal(2, service.StopRecording(1700000001000, new[] { "12", "13" }).Count);
                Assert.False(service.IsRecording());
                Assert.Empty(service.CallsRecordingStatus);
                Assert.Empty(Directory.GetFiles(Defaults.TempRecDir));
                Assert.False(File.Exists(Path.Combine(Defaults.RecDir, "rec-b.mp4")));

                Assert.InRange(RecordingDisplay.Duration(Path.Combine(Defaults.RecDir, "rec-a.mp4")), 1.5, 30);
                var calls = JArray.Parse(File.ReadAllText(Path.Combine(Defaults.RecDir, "rec-a.json")));
                Assert.Equal(new[] { "11", "12", "13" }, calls.Select(c => (string)c["CallIDAsString"]));
                Assert.Equal(new long[] { 1700000000000, 1700000001000, 1700000001000 }, calls.Select(c => (long)c["TerminatedTime"]));
                Assert.Equal(new[] { 0L, 0L }, calls.Take(2).Select(c => (long)c["ImageOffset"]));
                Assert.InRange((long)calls[2]["ImageOffset"], 1400, 20000);
                Assert.Equal("agent7", (string)calls[0]["AgentLoginName"]);
            }
        }

        [Fact]
        public void FfmpegThatCannotCapture_StartsNothing()
        {
            FFmpegRecorder.Input = "-f x11grab -i :649";
            var service = new FFmpegService(new ManualResetEvent(false), "rec-w2");

            Assert.Empty(service.StartRecording(new[] { Call("21", "rec-none") }));
            Assert.False(service.IsRecording());
            Assert.Empty(service.CallsRecordingStatus);
            Assert.Empty(Directory.GetFiles(Defaults.TempRecDir));
        }

        [Fact]
        public void FfmpegSlowerThanTheWait_IsStoppedBeforeStartRecordingReturns()
        {
            // ffmpeg waits for its input's connection, so no file is there when the 10 s wait ends;
            // 13 s after the start the input connects and closes, which ends it in any case.
            FFmpegRecorder.Input = "-f image2pipe -listen 1 -i tcp://127.0.0.1:50653";
            var service = new FFmpegService(new ManualResetEvent(false), "rec-w3");
            Task input = Task.Delay(13000).ContinueWith(_ => { try { new TcpClient("127.0.0.1", 50653).Close(); } catch (SocketException) { } });

            Assert.Empty(service.StartRecording(new[] { Call("31", "rec-slow") }));
            Assert.DoesNotContain(Directory.GetDirectories("/proc"), process => ReadCommandLine(process).Contains("tcp://127.0.0.1:50653"));
            input.Wait();
        }

        static string ReadCommandLine(string process)
        {
            try { return File.ReadAllText(Path.Combine(process, "cmdline")); } catch (Exception) { return ""; }
        }
    }
}
