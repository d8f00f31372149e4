using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BackEnd.Tests.Connector;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Tray
{
    /// <summary>
    /// The tray app (008) as a program under Xvfb, against the connector server in-process; the
    /// test plays the browser agent on the tray's window id.
    /// </summary>
    public class TrayAppTests
    {
        internal sealed class Agent : IDisposable
        {
            public readonly TouchPointCommandPublisher Publisher = new TouchPointCommandPublisher();
            public readonly TouchPointEventSubscriber Subscriber = new TouchPointEventSubscriber();
            public readonly BlockingCollection<string> FromTray = new BlockingCollection<string>();
            readonly string window;

            /// <summary>Each test has its own window id, so messages of tests running side by side never cross.</summary>
            public Agent(string url, string window, params string[] trayMessages)
            {
                this.window = window;
                Publisher.Open(url);
                Subscriber.Open(url);
                foreach (var name in trayMessages)
                    Subscriber.Subscribe<object>(name, window, data => FromTray.Add(name));
            }

            public void Send(string name, object data) { Publisher.Publish(name, window, data); }

            /// <summary>Logs the agent in and answers the tray's two requests, as the browser agent does.</summary>
            public void LogIn(string agentId)
            {
                Send("LoginSuccess", new UserIdData { UserId = agentId });
                Send("GetClientTrayTranslationsSuccess", new TranslationsData(new List<TranslationData>
                {
                    new TranslationData("Incoming", "Incoming"), new TranslationData("VoiceCall", "Voice call"),
                    new TranslationData("ANI", "ANI"), new TranslationData("Name", "Name"), new TranslationData("Message", "Message"),
                    new TranslationData("SipWarningTitle", "Headset"), new TranslationData("SipInputDeviceNotAvailable", "%1 is not available"),
                }));
                Send("GetReleaseCodesSuccess", JObject.Parse("{response:{ConfigData:{Item:[{Id:'12',Item:[{Id:'Name',Value:'Lunch'}]},{Id:'7',Item:[{Id:'Name',Value:'Break'}]}]}}}"));
            }

            public void Dispose()
            {
                Publisher.Close();
                Subscriber.Close();
            }
        }

        [Fact]
        public void StartsAnnouncesItselfAsksForLoginDataAndClosesOnlyForItsOwnAgent()
        {
            const string url = "http://localhost:50750";
            using (ConnectorTestServer.Start(url))
            using (var agent = new Agent(url, "tray-w1", "ClientTrayIsAlive", "GetClientTrayTranslations", "GetReleaseCodes", "ClientTrayIsReady"))
            using (var tray = new TrayProcess(url, "tray-w1"))
            {
                Assert.Equal("ClientTrayIsAlive", agent.FromTray.Next(30000));

                agent.Send("LoginSuccess", new UserIdData { UserId = "agent7" });
                Assert.Equal("GetClientTrayTranslations", agent.FromTray.Next(20000));
                Assert.Equal("GetReleaseCodes", agent.FromTray.Next(20000));
                // Ready only once both answers are in.
                agent.Send("GetReleaseCodesSuccess", JObject.Parse("{response:{ConfigData:{Item:{Id:'12',Item:[{Id:'Name',Value:'Lunch'}]}}}}"));
                agent.FromTray.Nothing(1500);
                agent.Send("GetClientTrayTranslationsSuccess", new TranslationsData(new List<TranslationData> { new TranslationData("ExitShell", "Exit") }));
                Assert.Equal("ClientTrayIsReady", agent.FromTray.Next(20000));

                agent.Send("ExitClientTrayApp", new UserIdData { UserId = "agent8" });
                Assert.False(tray.Process.WaitForExit(2000), "closed for another agent");
                agent.Send("DuplicateLogon", new UserIdData { UserId = "agent7" });
                Assert.True(tray.Process.WaitForExit(20000), "still running");
                Assert.True(tray.Logged("ClientTrayApp exit", 0));
            }
        }

        /// <summary>A tagged menu item merged into a new one keeps its text and tag and holds each of its items once.</summary>
        [Fact]
        public void MergedTaggedMenuItemHoldsEachItemOnce()
        {
            Type tagged = typeof(Privatia.BELLALIN.ClientTrayApp.TrayMenu).Assembly.GetType("System.Windows.Forms.TaggedMenuItem");
            var released = (MenuItem)Activator.CreateInstance(tagged, "Go released", new[] { new MenuItem("Lunch"), new MenuItem("Break") });
            released.Tag = "12";
            MenuItem merged = released.MergeMenu();
            Assert.Equal("Go released 12 Lunch,Break", merged.Text + " " + merged.Tag + " " + string.Join(",", merged.MenuItems.Cast<MenuItem>().Select(m => m.Text)));
        }

        [Fact]
        public void ClosesWhenTheBrowserAgentStopsAnsweringKeepAlives()
        {
            const string url = "http://localhost:50752";
            using (ConnectorTestServer.Start(url))
            using (var agent = new Agent(url, "tray-w3", "ClientTrayIsAlive", "IsTPAlive"))
            using (var tray = new TrayProcess(url, "tray-w3"))
            {
                Assert.Equal("ClientTrayIsAlive", agent.FromTray.Next(30000));
                // A short keep-alive timeout and one answer start the tray's queries; none is answered after that.
                bool asked = false;
                for (int attempt = 0; attempt < 15 && !asked; attempt++)
                {
                    agent.Send("SetKeepAliveTimeout", new IntData { Value = 300 });
                    agent.Send("TPIsAlive", new UserIdData { UserId = "agent7" });
                    asked = agent.FromTray.TryTake(out _, 1000);
                }
                Assert.True(asked, "no IsTPAlive");
                Assert.True(tray.Process.WaitForExit(20000), "still running");
                Assert.True(tray.Logged("ClientTrayApp exit", 0));
            }
        }
    }
}
