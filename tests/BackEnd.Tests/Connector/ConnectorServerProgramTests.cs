using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class ConnectorServerProgramTests
    {
        const string Url = "http://localhost:50350";
        const string Exe = "Privatia.BELLALIN.Connector.SignalRServer.exe";

        /// <summary>
        /// Runs a copy of the built program as README starts it (from its folder, under Mono), with
        /// its config pointed at a test port and a temporary log folder.
        /// </summary>
        [Fact]
        public void ServerProgramServesItsHubListOnItsUrlLogsAndStopsOnEnter()
        {
            var testDir = new DirectoryInfo(ConnectorTestServer.BaseDir.TrimEnd('/', '\\'));
            string built = Path.Combine(testDir.Parent.Parent.Parent.Parent.Parent.FullName,
                "012_PrivatiaBELLALINConnectorSignalR", "bin", testDir.Parent.Name, testDir.Name);
            string dir = Path.Combine(Path.GetTempPath(), "connector-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var file in Directory.GetFiles(built))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            string config = Path.Combine(dir, Exe + ".config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("http://localhost:49071", Url).Replace("<value>Logs</value>", "<value>" + dir + "/Logs</value>"));

            var start = new ProcessStartInfo("mono", Exe) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var server = Process.Start(start))
            {
                try
                {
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

                    string log = Assert.Single(Directory.GetFiles(Path.Combine(dir, "Logs"), "ClientConnector_*.txt"));
                    Assert.Contains("Added Privatia.BELLALIN.ConnectorAPI.App.CommandHubs", File.ReadAllText(log));
                    server.StandardInput.WriteLine();
                    Assert.True(server.WaitForExit(30000), "the server did not stop on Enter");
                }
                finally
                {
                    if (!server.HasExited) server.Kill();
                }
            }
        }
    }
}
