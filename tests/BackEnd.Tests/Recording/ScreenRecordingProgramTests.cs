using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using BackEnd.Tests.Connector;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Recording
{
    /// <summary>018's exe as the README starts it, the test playing the browser agent on the connector.</summary>
    /// <remarks>In the keep-alive test's collection, so ffmpeg's load does not upset its 400 ms timings.</remarks>
    [Collection("Logger.Instance")]
    public class ScreenRecordingProgramTests
    {
        const string ConnectorUrl = "http://localhost:50652";
        const string ServiceUrl = "http://localhost:50651/ScreenRecordingService/";
        const string Window = "rec-window";

        [Fact]
        public void RecordsOnTheConnectorsStartRecording_SetsTheUploadDirectory_StopScreenRecordingServiceCancelsAndExits()
        {
            using (var program = new ProgramProcess("Privatia.BELLALIN.ScreenRecordingService.exe"))
            using (var display = new RecordingDisplay(651))
            using (ConnectorTestServer.Start(ConnectorUrl))
            {
                var agent = new TouchPointCommandPublisher();
                var agentEvents = new TouchPointEventSubscriber();
                agent.Open(ConnectorUrl);
                agentEvents.Open(ConnectorUrl);
                var statuses = new BlockingCollection<ScreenRecordingStatusData>();
                agentEvents.Subscribe<ScreenRecordingStatusData>("ScreenRecordingStatus", Window, statuses.Add);

                program.CopyFromTestBin(config => config.Replace("\"49081\"", "\"50651\"").Replace("http://localhost:49071", ConnectorUrl));
                ProcessStartInfo info = program.MonoStartInfo("/guid=" + Window, console: false);
                info.EnvironmentVariables["Temp"] = program.Dir;
                info.EnvironmentVariables["DISPLAY"] = display.Name;
                program.Process = Process.Start(info);
                try
                {
                    // Until the program has subscribed: a stop of no calls is answered with a status.
                    Assert.True(ProgramProcess.WaitFor(() =>
                    {
                        agent.Publish("StopRecording", Window, new StopRecordingData { CallsIds = new string[0] });
                        return statuses.TryTake(out _, 1000);
                    }, 30000));
                    while (statuses.TryTake(out _, 500)) { }

                    agent.Publish("StartRecording", Window, new StartRecordingData { CallRecordings = new[] { FFmpegServiceTests.Call("31", "rec-c") } });
                    ScreenRecordingStatusData status = statuses.Next(20000);
                    Assert.True(status.IsRecording);
                    Assert.Equal("31", Assert.Single(status.CallsRecordingStatus).CallId);

                    using (var web = new WebClient())
                    {
                        Assert.Equal("true", web.DownloadString(ServiceUrl + "IsRecording"));
                        web.DownloadString(ServiceUrl + "SetSrsVirtualDir/?virtualDir=http://localhost/recordings");
                        web.DownloadString(ServiceUrl + "StopScreenRecordingService");
                    }
                    Assert.True(program.Process.WaitForExit(20000));
                }
                finally
                {
                    agent.Close();
                    agentEvents.Close();
                }

                string canceled = Path.Combine(program.Dir, "Privatia", "ScreenRecordingService", "Recordings", "Canceled Encodes");
                Assert.True(RecordingDisplay.Duration(Path.Combine(canceled, "rec-c.mp4")) > 0);
                Assert.Contains("\"31\"", File.ReadAllText(Path.Combine(canceled, "rec-c.json")));
                string log = File.ReadAllText(Directory.GetFiles(Path.Combine(program.Dir, "BELLALIN", "Logs", "ScreenRecordingService")).Single());
                Assert.Contains("Set upload directory to: http://localhost/recordings.", log);
            }
        }
    }
}
