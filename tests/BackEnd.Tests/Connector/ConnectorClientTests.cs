using System;
using System.Collections.Concurrent;
using Privatia.BELLALIN.ConnectorAPI;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class ConnectorClientTests : IDisposable
    {
        const string Url = "http://localhost:50353";
        readonly IDisposable server = ConnectorTestServer.Start(Url);

        public void Dispose() => server.Dispose();

        [Fact]
        public void OpenSendSubscribeUnsubscribeAndCloseReportThroughItsDelegates()
        {
            var reports = new BlockingCollection<string>();
            var client = new ConnectorClient
            {
                Connected = (status, data) => reports.Add(status + ": " + data),
                Disconnected = (status, data) => reports.Add(status + ": " + data),
                ErrorRaised = (status, data) => reports.Add(status + " error: " + data),
            };
            client.Open(Url + "/TouchPointEventHub");
            Assert.Equal("Connected: ConnectorClient connected to " + Url + "/TouchPointEventHub", reports.Next());

            var events = new BlockingCollection<TouchPointEventData>();
            client.Subscribe<TouchPointEventData>("Ping_x", events.Add);
            client.Send("NewTouchPointEvent", new TouchPointEventData("Ping", "x") { EventObject = "hello" });
            Assert.Equal("hello", events.Next().EventObject);
            client.Unsubscribe("Ping_x");
            client.Send("NewTouchPointEvent", new TouchPointEventData("Ping", "x") { EventObject = "again" });
            events.Nothing();

            client.Send("NoSuchMethod", 1);
            Assert.StartsWith("Connected error: ", reports.Next());
            client.Close();
            Assert.Equal("Disconnected: ConnectorClient disconnected from  " + Url + "/TouchPointEventHub", reports.Next());
        }

        [Fact]
        public void WithoutAServerItRetriesThenGivesUpWithoutThrowing()
        {
            var publisher = new TouchPointCommandPublisher { AutoReconnectDelay = 50, AutoReconnectMaxAttempts = 2 };
            var reports = new BlockingCollection<string>();
            publisher.Reconnecting += (s, e) => reports.Add("reconnecting");
            publisher.Disconnected += (s, e) => reports.Add("disconnected");
            publisher.ErrorRaised += (s, e) => reports.Add("error");
            publisher.Open("http://localhost:50399");
            publisher.Publish("IsTPAlive", "w1");

            var seen = new System.Collections.Generic.List<string>();
            while (!seen.Contains("disconnected")) seen.Add(reports.Next());
            Assert.Equal(2, seen.FindAll(r => r == "reconnecting").Count);
            Assert.Contains("error", seen);
            Assert.False(publisher.IsConnected);
        }

        [Fact]
        public void AnUnusableUrlIsReportedNotThrown()
        {
            var subscriber = new AgentEventSubscriber();
            var errors = new BlockingCollection<string>();
            subscriber.ErrorRaised += (s, e) => errors.Add(e);
            // The Agent* classes append the hub name without a '/': this gives http://localhost:50398AgentEventHub.
            subscriber.Open("http://localhost:50398");
            Assert.Contains("Invalid connector URL http://localhost:50398AgentEventHub", errors.Next());
            subscriber.ReceiveAgentEvent<CallEventData>(AgentEventType.NewCall, call => { });
            Assert.False(subscriber.IsConnected);
        }
    }
}
