using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class ConnectorServerProgramTests
    {
        const string Url = "http://localhost:50350";

        /// <summary>
        /// Runs a copy of the built program as README starts it (from its folder, under Mono), with
        /// its config pointed at a test port and a temporary log folder.
        /// </summary>
        [Fact]
        public void ServerProgramServesItsHubListOnItsUrlLogsAndStopsOnEnter()
        {
            using (var program = new ProgramProcess("Privatia.BELLALIN.Connector.SignalRServer.exe"))
            {
                program.CopyBuild("Privatia.BELLALIN.Connector.SignalRServer", config => config.Replace("http://localhost:49071", Url)
                    .Replace("<value>Logs</value>", "<value>" + program.Dir + "/Logs</value>"));
                program.Process = Process.Start(program.MonoStartInfo(""));
                var publisher = new TouchPointCommandPublisher { AutoReconnectDelay = 250, AutoReconnectMaxAttempts = 120 };
                var subscriber = new TouchPointEventSubscriber { AutoReconnectDelay = 250, AutoReconnectMaxAttempts = 120 };
                var connects = new BlockingCollection<string>();
                publisher.Connected += (s, e) => connects.Add("publisher");
                subscriber.Connected += (s, e) => connects.Add("subscriber");
                publisher.Open(Url);
                subscriber.Open(Url);
                connects.Next(30000);
                connects.Next(30000);
                var logins = new BlockingCollection<UserIdData>();
                subscriber.Subscribe<UserIdData>("LoginSuccess", "w1", logins.Add);
                publisher.Publish("LoginSuccess", "w1", new UserIdData { UserId = "agent7" });
                Assert.Equal("agent7", logins.Next().UserId);
                publisher.Close();
                subscriber.Close();

                string log = Assert.Single(Directory.GetFiles(Path.Combine(program.Dir, "Logs"), "ClientConnector_*.txt"));
                Assert.Contains("Added Privatia.BELLALIN.ConnectorAPI.App.CommandHubs", File.ReadAllText(log));
                program.Process.StandardInput.WriteLine();
                Assert.True(program.Process.WaitForExit(30000), "the server did not stop on Enter");
            }
        }

        /// <summary>A server that cannot listen, its URL being taken, stops with an error instead of waiting for Enter.</summary>
        [Fact]
        public void ServerProgramWhoseUrlIsTakenStopsWithAnError()
        {
            using (var taken = new HttpListener())
            using (var program = new ProgramProcess("Privatia.BELLALIN.Connector.SignalRServer.exe"))
            {
                taken.Prefixes.Add(Url + "/");
                taken.Start();
                program.CopyBuild("Privatia.BELLALIN.Connector.SignalRServer", config => config.Replace("http://localhost:49071", Url)
                    .Replace("<value>Logs</value>", "<value>" + program.Dir + "/Logs</value>"));
                program.Process = Process.Start(program.MonoStartInfo(""));
                Assert.True(program.Process.WaitForExit(30000), "the server kept running with nothing listening");
                Assert.NotEqual(0, program.Process.ExitCode);
            }
        }
    }
}
