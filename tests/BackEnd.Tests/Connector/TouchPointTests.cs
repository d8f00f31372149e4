using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class TouchPointTests : IDisposable
    {
        const string Url = "http://localhost:50351";
        readonly IDisposable server = ConnectorTestServer.Start(Url);

        public void Dispose() => server.Dispose();

        [Fact]
        public void CommandReachesTheSubscribersOfItsNameAndContextUntilTheyUnsubscribe()
        {
            var publisher = new TouchPointCommandPublisher();
            var tray = new TouchPointEventSubscriber();
            var otherTray = new TouchPointEventSubscriber();
            publisher.Open(Url);
            tray.Open(Url);
            otherTray.Open(Url);
            var logins = new BlockingCollection<UserIdData>();
            var states = new BlockingCollection<string>();
            var otherLogins = new BlockingCollection<UserIdData>();
            tray.Subscribe<UserIdData>("LoginSuccess", "w1", logins.Add);
            tray.Subscribe<string>("AgentStateChange", "w1", states.Add);
            otherTray.Subscribe<UserIdData>("LoginSuccess", "w2", otherLogins.Add);

            publisher.Publish("LoginSuccess", "w1", new UserIdData { UserId = "agent7" });
            publisher.Publish("AgentStateChange", "w1", "Released");
            Assert.Equal("agent7", logins.Next().UserId);
            Assert.Equal("Released", states.Next());
            otherLogins.Nothing();

            tray.Unsubscribe("LoginSuccess", "w1");
            publisher.Publish("LoginSuccess", "w1", new UserIdData { UserId = "agent7" });
            publisher.Publish("AgentStateChange", "w1", "Available");
            Assert.Equal("Available", states.Next());
            logins.Nothing();

            tray.UnsubscribeAll();
            publisher.Publish("AgentStateChange", "w1", "LoggedOut");
            states.Nothing();
            publisher.Close();
            tray.Close();
            otherTray.Close();
        }

        /// <summary>A subscriber that closes without unsubscribing leaves no registration behind in the hub.</summary>
        [Fact]
        public void ASubscriberThatClosesLeavesNoRegistration()
        {
            var registrations = (ConcurrentDictionary<string, bool>)typeof(ConnectorHub).GetField("subscribers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var tray = new TouchPointEventSubscriber();
            tray.Open(Url);
            tray.Subscribe<UserIdData>("LoginSuccess", "closing", data => { });
            Assert.True(ProgramProcess.WaitFor(() => registrations.Keys.Any(k => k.EndsWith(":LoginSuccess_closing"))), "not registered");
            tray.Close();
            Assert.True(ProgramProcess.WaitFor(() => !registrations.Keys.Any(k => k.EndsWith(":LoginSuccess_closing")), 10000), "registration left");
        }
    }
}
