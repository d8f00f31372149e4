using System;
using System.Collections.Concurrent;
using Privatia.BELLALIN.ConnectorAPI;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class AgentHubTests : IDisposable
    {
        const string Url = "http://localhost:50352/";
        readonly IDisposable server = ConnectorTestServer.Start(Url);

        public void Dispose() => server.Dispose();

        [Fact]
        public void GoAvailableAndSendAgentCommandReachTheSubscribersOfTheirCommand()
        {
            var agent = new ConnectorClient();
            agent.Open(Url + "AgentCommandHub");
            var commands = new BlockingCollection<GoAvailableData>();
            agent.Subscribe<GoAvailableData>("GoAvailable", commands.Add);
            var publisher = new AgentCommandPublisher();
            publisher.Open(Url);

            publisher.GoAvailable();
            Assert.Equal(EventEntity.Agent, commands.Next().Entity);
            publisher.SendAgentCommand(AgentCommandType.GoAvailable, new GoAvailableData { Id = "cmd2" });
            Assert.Equal("cmd2", commands.Next().Id);
            var released = new BlockingCollection<BaseCommandData>();
            agent.Subscribe<BaseCommandData>("GoReleased", released.Add);
            publisher.SendAgentCommand(AgentCommandType.GoReleased, new BaseCommandData { Id = "cmd3" });
            Assert.Equal("cmd3", released.Next().Id);
            publisher.Close();
            agent.Close();
        }

        [Fact]
        public void AgentAndCallEventHubsRelayToTheirSubscribers()
        {
            var subscriber = new AgentEventSubscriber();
            subscriber.Open(Url);
            var states = new BlockingCollection<AgentStateChangeData>();
            var calls = new BlockingCollection<CallEventData>();
            subscriber.ReceiveAgentStateChange(states.Add);
            subscriber.ReceiveAgentEvent<CallEventData>(AgentEventType.NewCall, calls.Add);
            var callSubscriber = new ConnectorClient();
            callSubscriber.Open(Url + "CallEventHub");
            var changes = new BlockingCollection<CallStateChangeData>();
            callSubscriber.Subscribe<CallStateChangeData>(CallEventType.CallStateChange.ToString(), changes.Add);

            var agentEvents = new ConnectorClient();
            agentEvents.Open(Url + "AgentEventHub");
            agentEvents.Send("AgentStateChange", new AgentStateChangeData { State = AgentState.Released, ReleaseCodeName = "Lunch" });
            agentEvents.Send("NewCall", new CallEventData("NewCall") { CallId = "c1", Caller = "555" });
            var callEvents = new ConnectorClient();
            callEvents.Open(Url + "CallEventHub");
            callEvents.Send("CallStateChange", new CallStateChangeData(CallState.Connected) { CallId = "c1" });

            var state = states.Next();
            Assert.Equal(AgentState.Released, state.State);
            Assert.Equal("Lunch", state.ReleaseCodeName);
            Assert.Equal("Caller: 555, CallId: c1, URL: ", calls.Next().ToString());
            var change = changes.Next();
            Assert.Equal(CallState.Connected, change.State);
            Assert.Equal("c1", change.CallId);

            subscriber.IgnoreAgentStateChange();
            agentEvents.Send("AgentStateChange", new AgentStateChangeData { State = AgentState.Available });
            states.Nothing();
            foreach (var client in new[] { agentEvents, callEvents, callSubscriber }) client.Close();
            subscriber.Close();
        }
    }
}
