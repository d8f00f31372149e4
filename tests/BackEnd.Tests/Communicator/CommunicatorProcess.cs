using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using BackEnd.Tests.Connector;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ClientCommunicatorApp;
using Privatia.BELLALIN.ClientCommunicatorLib;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Communicator
{
    /// <summary>
    /// A copy of 004's build (with the Lync plug-in in Communicators) as a <see cref="ProgramProcess"/>,
    /// its config pointed at an in-process connector server, run as README starts it; the test plays
    /// the browser agent on the connector.
    /// </summary>
    public sealed class CommunicatorProcess : ProgramProcess
    {
        public readonly IDisposable Server;
        public readonly TouchPointCommandPublisher Agent = new TouchPointCommandPublisher();
        public readonly TouchPointEventSubscriber AgentEvents = new TouchPointEventSubscriber();
        public readonly BlockingCollection<ContactPageData> Pages = new BlockingCollection<ContactPageData>();
        public readonly BlockingCollection<ContactPageData> PageParts = new BlockingCollection<ContactPageData>();
        public readonly BlockingCollection<ContactData> Updates = new BlockingCollection<ContactData>();
        public readonly BlockingCollection<CommunicatorListData> Lists = new BlockingCollection<CommunicatorListData>();
        public readonly BlockingCollection<string> Published = new BlockingCollection<string>();

        /// <summary>The Lync client's data: Self, contacts Dana and Lee, group Team, distribution group All staff.</summary>
        public JObject Lync = JObject.Parse(@"{
            'State': 'SignedIn',
            'Self': { 'Uri': 'sip:agent7@example.com', 'DisplayName': 'Agent Seven', 'Activity': 'Available', 'Availability': 'Free',
                      'Endpoints': [ { 'Type': 'Work', 'DisplayName': 'Work', 'Uri': 'tel:+100' } ] },
            'Contacts': [
                { 'Uri': 'sip:dana@example.com', 'DisplayName': 'Dana', 'Activity': 'Busy',
                  'Endpoints': [ { 'Type': 'Mobile', 'DisplayName': 'Mobile', 'Uri': 'tel:+201' }, { 'Type': 'Work', 'DisplayName': 'Work', 'Uri': 'tel:+202' } ] },
                { 'Uri': 'sip:lee@example.com', 'DisplayName': 'Lee', 'Activity': 'Available' } ],
            'Groups': [
                { 'Name': 'Team', 'Contacts': [ 'sip:dana@example.com', 'sip:lee@example.com' ] },
                { 'Name': 'All staff', 'Distribution': true, 'Contacts': [ 'sip:lee@example.com' ] } ],
            'Conversations': 0 }");

        public CommunicatorProcess(string url, int maxContactsPerPublish = 100) : base("Privatia.BELLALIN.ClientCommunicatorApp.exe")
        {
            CopyBuild("Privatia.BELLALIN.ClientCommunicatorApp", config => config.Replace("http://localhost:49071", url)
                .Replace("<value>100</value>", "<value>" + maxContactsPerPublish + "</value>"));

            Server = ConnectorTestServer.Start(url);
            Agent.Open(url);
            AgentEvents.Open(url);
            AgentEvents.Subscribe<ContactPageData>("NewCommunicatorContactsPage", "", Pages.Add);
            AgentEvents.Subscribe<ContactPageData>("NewCommunicatorContactsPagePart", "", PageParts.Add);
            AgentEvents.Subscribe<ContactData>("CommunicatorContactUpdate", "", Updates.Add);
            AgentEvents.Subscribe<CommunicatorListData>("CommunicatorPluginsList", "", Lists.Add);
            foreach (string name in new[] { "CommunicatorClientPresenceUpdated", "CommunicatorClientExited" })
                AgentEvents.Subscribe<CommunicatorPresenceData>(name, "", d => Published.Add(name + " " + d.Presence));
            AgentEvents.Subscribe<CommunicatorGroupsData>("CommunicatorClientGroupsUpdated", "", d => Published.Add("Groups " + string.Join(",", d.Groups)));
            AgentEvents.Subscribe<CommunicatorInCallData>("CommunicatorClientInCallStatusUpdated", "", d => Published.Add("InCall " + d.InCall));
        }

        /// <summary>Writes the Lync client's data file (none: no Lync client is running).</summary>
        public void WriteLync()
        {
            File.WriteAllText(Path.Combine(Dir, "Communicators", "LyncClient.json"), Lync.ToString());
        }

        /// <summary>
        /// Starts the program and waits until it answers GetContactsPage for Lync (an empty page before
        /// EnableCommunicator), then until the answers to the other probes have come (a probe sent before
        /// the program subscribed has none).
        /// </summary>
        public CommunicatorProcess Start()
        {
            Process = Process.Start(MonoStartInfo("", console: false));
            Assert.True(WaitFor(() =>
            {
                Agent.Publish("GetContactsPage", "", new FilterContactsData { ApplicationName = "Lync" });
                return Pages.TryTake(out _, 1000);
            }, 30000), "004 did not answer");
            while (Pages.TryTake(out _, 2000)) { }
            return this;
        }

        /// <summary>Sends EnableCommunicator and returns the plug-in list it answers.</summary>
        public CommunicatorListData Enable(string agentId, object config)
        {
            Agent.Publish("EnableCommunicator", "", new CommunicatorEnabledData { ApplicationName = "Lync", UserId = agentId, Config = config });
            return Lists.Next();
        }

        public string Log
        {
            get
            {
                return ReadShared(Assert.Single(Directory.GetFiles(Path.Combine(Dir, "BELLALIN", "Logs", "ClientCommunicatorApp"), "*.txt")));
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            Agent.Close();
            AgentEvents.Close();
            Server.Dispose();
        }
    }
}
