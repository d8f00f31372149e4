using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;
using System.Threading;
using BackEnd.Tests.Connector;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;
using KeepAlive = Privatia.BELLALIN.KeepAliveManager.KeepAliveManager;

namespace BackEnd.Tests.Services
{
    /// <summary>021 against the connector server, the test playing the browser agent.</summary>
    [Collection("Logger.Instance")]
    public class KeepAliveManagerTests
    {
        const string Url = "http://localhost:50420";
        const string Window = "keepalive-w1";
        const int Interval = 1000;

        [Fact]
        public void ClosesTheAppsAfterTwoUnansweredQueries_NotReadyStopsTheTimer()
        {
            using (ConnectorTestServer.Start(Url))
            {
                // The settings' user-scoped ConnectorUrl, as a user setting would point it here.
                var settings = (ApplicationSettingsBase)typeof(KeepAlive).Assembly.GetType("Privatia.BELLALIN.KeepAliveManager.Properties.Settings")
                    .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                settings["ConnectorUrl"] = Url;
                var agent = new TouchPointCommandPublisher();
                var agentEvents = new TouchPointEventSubscriber();
                agent.Open(Url);
                agentEvents.Open(Url);
                var queries = new BlockingCollection<DateTime>();
                var closes = new BlockingCollection<DateTime>();
                int answers = 3;
                agentEvents.Subscribe<object>("IsTPAlive", Window, _ =>
                {
                    queries.Add(DateTime.Now);
                    if (Interlocked.Decrement(ref answers) >= 0) agent.Publish("TPIsAlive", Window, new UserIdData { UserId = "agent7" });
                });

                KeepAlive manager = KeepAlive.GetKeepAliveManager(Window);
                manager.CloseApplications = () => closes.Add(DateTime.Now);

                // Until both ends are connected: with the 1 s interval a query follows an answer
                // within 2 intervals, with the default 15 s none does.
                Assert.True(ProgramProcess.WaitFor(() =>
                {
                    agent.Publish("SetKeepAliveTimeout", Window, new IntData { Value = Interval });
                    agent.Publish("TPIsAlive", Window, new UserIdData { UserId = "agent7" });
                    return queries.TryTake(out _, 3 * Interval);
                }));

                // Answered queries keep it alive; after the last answer it asks twice, then closes.
                queries.Next();
                DateTime lastAnswered = queries.Next();
                queries.Next();
                queries.Next();
                Assert.Empty(closes);
                DateTime closed = closes.Next();
                Assert.Empty(queries);
                Assert.InRange((closed - lastAnswered).TotalMilliseconds, 4 * Interval - 500, 4 * Interval + 5000);

                // Closing stops the timer. An answer starts it again, and NotReady stops it.
                closes.Nothing(2 * Interval);
                agent.Publish("TPIsAlive", Window, new UserIdData { UserId = "agent7" });
                queries.Next();
                agent.Publish("AgentStateChange", Window, "NotReady");
                Thread.Sleep(1000);
                while (queries.TryTake(out _)) { }
                closes.Nothing(4 * Interval);
                queries.Nothing(0);

                agent.Close();
                agentEvents.Close();
            }
        }
    }
}
