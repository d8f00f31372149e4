using System;
using System.Collections.Concurrent;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class ReconnectTests
    {
        const string Url = "http://localhost:50354";

        [Fact]
        public void ClientsReconnectWhenTheServerComesBackAndTheirSubscriptionsWorkAgain()
        {
            var server = ConnectorTestServer.Start(Url);
            var publisher = new TouchPointCommandPublisher { AutoReconnectDelay = 200, AutoReconnectMaxAttempts = -1 };
            var subscriber = new TouchPointEventSubscriber { AutoReconnectDelay = 200, AutoReconnectMaxAttempts = -1 };
            var connects = new BlockingCollection<string>();
            var states = new BlockingCollection<string>();
            publisher.Connected += (s, e) => connects.Add("publisher");
            subscriber.Connected += (s, e) =>
            {
                // As the client programs do: subscribe again on every connection.
                subscriber.Subscribe<string>("AgentStateChange", "w1", states.Add);
                connects.Add("subscriber");
            };
            publisher.Open(Url);
            subscriber.Open(Url);
            publisher.Publish("AgentStateChange", "w1", "Released");
            Assert.Equal("Released", states.Next());
            connects.Next();
            connects.Next();

            server.Dispose();
            connects.Nothing(1000);
            server = ConnectorTestServer.Start(Url);
            try
            {
                var back = new[] { connects.Next(30000), connects.Next(30000) };
                Assert.Contains("publisher", back);
                Assert.Contains("subscriber", back);
                publisher.Publish("AgentStateChange", "w1", "Available");
                Assert.Equal("Available", states.Next());
                states.Nothing();
                publisher.Close();
                subscriber.Close();
            }
            finally
            {
                server.Dispose();
            }
        }
    }
}
