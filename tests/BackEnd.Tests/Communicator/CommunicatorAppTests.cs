using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BackEnd.Tests.Connector;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ClientCommunicatorApp;
using Privatia.BELLALIN.ConnectorAPI.App;
using Xunit;

namespace BackEnd.Tests.Communicator
{
    /// <summary>004 with the Lync plug-in (006) on stubs/Lync, through the connector.</summary>
    public class CommunicatorAppTests
    {
        [Fact]
        public void EnabledLyncIsListed_SendsItsContactsThenTheirChangesUntilStopped()
        {
            using (var p = new CommunicatorProcess("http://localhost:50700"))
            {
                p.WriteLync();
                p.Start();
                var lync = Assert.Single(p.Enable("agent7", new { PreferredEndpoints = "work|mobile" }).Applications);
                Assert.Equal(new[] { "Lync", "sip:agent7@example.com", "Available", "Team", "Work tel:+100" },
                    new[] { lync.ApplicationName, lync.SIPAddress, lync.Presence, string.Join(",", lync.Groups), lync.Endpoints.Single().Type + " " + lync.Endpoints.Single().Uri });

                p.Agent.Publish("StartSendingContactUpdates", "", new FilterContactsData { ApplicationName = "Lync" });
                var page = p.Pages.Next();
                Assert.False(page.PreviousItemsExist || page.FollowingItemsExist);
                Assert.Equal(new[] { "Dana Busy Team", "Lee Available Team" }, page.Contacts.Select(c => c.DisplayName + " " + c.Presence + " " + string.Join(",", c.Groups)));
                // The preferred endpoint types, in the order of preference.
                Assert.Equal(new[] { "Work tel:+202", "Mobile tel:+201" }, page.Contacts[0].Endpoints.Select(e => e.Type + " " + e.Uri));

                p.Lync["Contacts"][0]["Activity"] = "Away";
                p.WriteLync();
                Assert.Equal("UPDATE Dana Away", Describe(p.Updates.Next()));
                ((JArray)p.Lync["Contacts"]).Add(JObject.Parse("{ 'Uri': 'sip:kim@example.com', 'DisplayName': 'Kim', 'Activity': 'Available' }"));
                ((JArray)p.Lync["Groups"][0]["Contacts"]).Add("sip:kim@example.com");
                p.WriteLync();
                Assert.Equal("ADDITION Kim Available", Describe(p.Updates.Next()));
                // Lee stays only in a distribution group, so Lee is no contact any more.
                p.Lync["Groups"][0]["Contacts"][1].Remove();
                p.WriteLync();
                Assert.Equal("REMOVAL Lee Available", Describe(p.Updates.Next()));

                p.Agent.Publish("GetContactsPage", "", new FilterContactsData { ApplicationName = "Lync" });
                Assert.Equal(new[] { "Dana", "Kim" }, p.Pages.Next().Contacts.Select(c => c.DisplayName));

                p.Agent.Publish("StopSendingContactUpdates", "", new CommunicatorData { ApplicationName = "Lync" });
                p.Agent.Publish("GetContactsPage", "", new FilterContactsData { ApplicationName = "Lync" });
                p.Pages.Next();
                p.Lync["Contacts"][0]["Activity"] = "Busy";
                p.WriteLync();
                p.Updates.Nothing(1500);
            }
        }

        [Fact]
        public void ASecondEnableCommunicatorKeepsEachContactOnce()
        {
            using (var p = new CommunicatorProcess("http://localhost:50704"))
            {
                p.WriteLync();
                p.Start();
                p.Enable("agent7", null);
                p.Enable("agent7", null);
                p.Agent.Publish("StartSendingContactUpdates", "", new FilterContactsData { ApplicationName = "Lync" });
                Assert.Equal(new[] { "Dana", "Lee" }, p.Pages.Next().Contacts.Select(c => c.DisplayName));

                p.Lync["Contacts"][0]["Activity"] = "Away";
                p.WriteLync();
                Assert.Equal("UPDATE Dana Away", Describe(p.Updates.Next()));
                p.Updates.Nothing(1500);
            }
        }

        /// <summary>Enabled while the Lync client is signed out, the plug-in loads its own contact and the contacts at sign-in.</summary>
        [Fact]
        public void EnabledWhileSignedOut_LoadsTheContactsWhenTheUserSignsIn()
        {
            using (var p = new CommunicatorProcess("http://localhost:50705"))
            {
                p.Lync["State"] = "SignedOut";
                p.WriteLync();
                p.Start();
                p.Enable("agent7", null);
                p.Lync["State"] = "SignedIn";
                p.WriteLync();
                Assert.Equal("CommunicatorClientPresenceUpdated Available", p.Published.Next());
                p.Agent.Publish("StartSendingContactUpdates", "", new FilterContactsData { ApplicationName = "Lync" });
                Assert.Equal(new[] { "Dana", "Lee" }, p.Pages.Next().Contacts.Select(c => c.DisplayName));
            }
        }

        [Fact]
        public void PublishesPresenceGroupsCallsAndSignOut_ExitCommunicatorOfTheEnabledAgentStopsIt()
        {
            using (var p = new CommunicatorProcess("http://localhost:50701"))
            {
                p.WriteLync();
                p.Start();
                p.Enable("agent7", null);

                // Activity and availability (number or name) are published to the Lync client.
                p.Agent.Publish("PresenceChangeRequest", "", new PresenceChangeRequest { ApplicationName = "Lync", Status = new[] { "In a meeting", "6500" }.ToList() });
                Assert.Equal("CommunicatorClientPresenceUpdated In a meeting", p.Published.Next());
                p.Lync = JObject.Parse(File.ReadAllText(Path.Combine(p.Dir, "Communicators", "LyncClient.json")));
                Assert.Equal("Busy In a meeting", p.Lync["Self"]["Availability"] + " " + p.Lync["Self"]["Activity"]);

                p.Lync["Groups"][0]["Name"] = "Sales";
                p.WriteLync();
                Assert.Equal("Groups Sales", p.Published.Next());
                p.Lync["Conversations"] = 1;
                p.WriteLync();
                Assert.Equal("InCall False", p.Published.Next());

                p.Lync["State"] = "SignedOut";
                p.WriteLync();
                Assert.Equal("CommunicatorClientExited Offline", p.Published.Next());
                p.Lync["State"] = "SignedIn";
                p.WriteLync();
                Assert.Equal("CommunicatorClientPresenceUpdated In a meeting", p.Published.Next());

                p.Agent.Publish("ExitCommunicator", "", new UserIdData { UserId = "agent8" });
                Assert.False(p.Process.WaitForExit(1500), "exited for another agent");
                p.Agent.Publish("ExitCommunicator", "", new UserIdData { UserId = "agent7" });
                Assert.True(p.Process.WaitForExit(15000), "did not exit");
                Assert.Contains("Calling Close() on Lync", p.Log);
            }
        }

        /// <summary>More contacts than MaxContactsPerPublish go out in parts flagged with their neighbours.</summary>
        [Fact]
        public void ContactsBeyondMaxContactsPerPublishArePublishedInParts()
        {
            using (var p = new CommunicatorProcess("http://localhost:50702", maxContactsPerPublish: 2))
            {
                p.WriteLync();
                p.Start();
                p.Enable("agent7", null);
                p.Agent.Publish("StartSendingContactUpdates", "", new FilterContactsData { ApplicationName = "Lync" });
                Assert.Equal(2, p.Pages.Next().Contacts.Count);

                Assert.Equal(new[] { "2 False True", "2 True False" }, AddContactsThenParts(p, "c3", "c4"));
                Assert.Equal(new[] { "2 False True", "2 True True", "1 True False" }, AddContactsThenParts(p, "c5"));
                p.Pages.Nothing(0);
            }
        }

        static string[] AddContactsThenParts(CommunicatorProcess p, params string[] names)
        {
            foreach (string name in names)
            {
                ((JArray)p.Lync["Contacts"]).Add(JObject.Parse("{ 'Uri': 'sip:" + name + "', 'DisplayName': '" + name + "', 'Activity': 'Available' }"));
                ((JArray)p.Lync["Groups"][0]["Contacts"]).Add("sip:" + name);
            }
            p.WriteLync();
            foreach (string name in names)
                Assert.Equal("ADDITION " + name + " Available", Describe(p.Updates.Next()));
            p.Agent.Publish("GetContactsPage", "", new FilterContactsData { ApplicationName = "Lync" });
            int parts = (p.Lync["Contacts"].Count() + 1) / 2;
            return Enumerable.Range(0, parts).Select(_ => p.PageParts.Next())
                .Select(part => part.Contacts.Count + " " + part.PreviousItemsExist + " " + part.FollowingItemsExist).ToArray();
        }

        [Fact]
        public void WithoutALyncClientNothingIsListed_KeepAliveExpiryStopsTheProgram()
        {
            using (var p = new CommunicatorProcess("http://localhost:50703"))
            {
                p.Start();
                Assert.Empty(p.Enable("agent7", null).Applications);
                Assert.Contains("Error raised by Lync plugin: Lync Plugin: Microsoft.Lync.Model.ClientNotFoundException", p.Log);

                var queries = new BlockingCollection<object>();
                p.AgentEvents.Subscribe<object>("IsTPAlive", "", queries.Add);
                Assert.True(ProgramProcess.WaitFor(() =>
                {
                    p.Agent.Publish("SetKeepAliveTimeout", "", new IntData { Value = 300 });
                    p.Agent.Publish("TPIsAlive", "", new UserIdData { UserId = "agent7" });
                    return queries.TryTake(out _, 1000);
                }));
                Assert.True(p.Process.WaitForExit(15000), "did not exit");
            }
        }

        static string Describe(ContactData update)
        {
            var contact = Assert.Single(update.Contacts);
            return update.Operation + " " + contact.DisplayName + " " + contact.Presence;
        }
    }
}
