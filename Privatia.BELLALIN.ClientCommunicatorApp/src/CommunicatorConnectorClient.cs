/*
 * Bridges the communicator plugins and the TouchPoint connector. A command publisher sends plugin
 * state out, and an event subscriber on the same URL receives commands that are forwarded to
 * CommunicatorApp. The data classes are the message payloads, and each carries ApplicationName so
 * the receiver and CommunicatorApp can tell which plugin a message concerns. Subscriptions are
 * made in the Connected handler, and every publish method drops its message while the publisher is
 * not connected. The client also remembers the agent id from the last EnableCommunicator command
 * and uses it to decide which ExitCommunicator commands to obey.
 */
using System;
using System.Collections.Generic;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientCommunicatorLib;
using Privatia.BELLALIN.ConnectorAPI.App;

namespace Privatia.BELLALIN.ClientCommunicatorApp
{
    /// <summary>
    /// Payload of CommunicatorPluginsList, listing only the plugins that reported themselves
    /// available.
    /// </summary>
    public class CommunicatorListData : TouchPointEventObject
    {
        public List<CommunicatorPluginData> Applications { get; set; }
    }

    /// <summary>
    /// Base payload naming the plugin a message comes from or is aimed at;
    /// StopSendingContactUpdates arrives as this type alone.
    /// </summary>
    public class CommunicatorData : TouchPointEventObject
    {
        public string ApplicationName { get; set; }
    }

    /// <summary>
    /// Request to set a plugin's presence; Status is passed unchanged to the plugin's SetPresence.
    /// </summary>
    public class PresenceChangeRequest : CommunicatorData
    {
        public List<string> Status { get; set; }
    }

    /// <summary>
    /// Used both for presence updates and for the client-exited message.
    /// </summary>
    public class CommunicatorPresenceData : CommunicatorData
    {
        public string Presence { get; set; }
    }

    public class CommunicatorInCallData : CommunicatorData
    {
        public bool InCall { get; set; }
    }

    public class CommunicatorGroupsData : CommunicatorData
    {
        public List<string> Groups { get; set; }
    }

    /// <summary>
    /// Incremental contact change, where Operation holds the name of the plugin's update operation.
    /// </summary>
    public class ContactData : CommunicatorData
    {
        public List<Contact> Contacts { get; set; }
        public string Operation { get; set; }
    }

    /// <summary>
    /// One complete page or one part of a page; the two flags tell the receiver whether parts come
    /// before or after this one.
    /// </summary>
    public class ContactPageData : CommunicatorData
    {
        public List<Contact> Contacts { get; set; }
        public bool PreviousItemsExist { get; set; }
        public bool FollowingItemsExist { get; set; }
    }

    /// <summary>
    /// Snapshot of one available plugin, sent inside the applications list.
    /// </summary>
    public class CommunicatorPluginData : CommunicatorData
    {
        public string SIPAddress { get; set; }
        public List<CommunicatorEndpoint> Endpoints { get; set; }
        public string Presence { get; set; }
        public List<string> Groups { get; set; }
    }

    /// <summary>
    /// Request payload used both for starting contact updates and for fetching a contact page.
    /// </summary>
    public class FilterContactsData : CommunicatorData
    {
        public int MaxItems { get; set; }
        public string FocusedContact { get; set; }
        public string Pattern { get; set; }
        public string Group { get; set; }
        public string Presence { get; set; }
        public string Direction { get; set; }
    }

    /// <summary>
    /// EnableCommunicator payload. UserId becomes the remembered agent id, and together with Config
    /// it is passed to the plugin's InitialiseWithConfig.
    /// </summary>
    public class CommunicatorEnabledData : CommunicatorData
    {
        public string UserId { get; set; }

        public object Config { get; set; }
    }

    public class CommunicatorConnectorClient
    {
        /// <summary>
        /// Outgoing side: publishes plugin state and contacts to the connector.
        /// </summary>
        TouchPointCommandPublisher _publisher;
        /// <summary>
        /// Incoming side: receives commands from the connector.
        /// </summary>
        TouchPointEventSubscriber _subscriber;
        CommunicatorApp _communicator;
        /// <summary>
        /// Set by EnableCommunicator and compared by ExitCommunicator; it stays null until the
        /// first enable command arrives.
        /// </summary>
        string _agentId;

        public CommunicatorConnectorClient(CommunicatorApp inCommunicator)
        {
            _publisher = new TouchPointCommandPublisher();
            _subscriber = new TouchPointEventSubscriber();
            _communicator = inCommunicator;
            // Registering here lets CommunicatorApp's plugin callbacks publish through this
            // client. The startup code builds the client before calling Initialise.
            _communicator.ConnectorClient = this;
        }

        public void Open(string url)
        {
            Logger.Instance.WriteLine("CommunicatorConnectorClient: Opening connection to publisher, url: " + url);
            _publisher.Open(url);

            // Handlers are attached before the subscriber opens, so a Connected event raised
            // during Open still reaches the handler.
            _subscriber.Connected += subscriber_Connected;
            _subscriber.Disconnected += subscriber_Disconnected;
            Logger.Instance.WriteLine("CommunicatorConnectorClient: Opening connection to subscriber, url: " + url);
            // The publisher and the subscriber use the same URL.
            _subscriber.Open(url);
        }

        public void Close()
        {
            Logger.Instance.WriteLine("CommunicatorConnectorClient: Closing connections to publisher and subscriber.");
            _publisher.Close();
            _subscriber.Close();
        }

        public void PublishApplicationsList(List<ICommunicator> applications)
        {
            // Nothing is published while disconnected, and the list is not kept for a later send.
            if (_publisher.IsConnected)
            {
                //format into list of CommunicatorPluginData and publish
                CommunicatorListData comms = new CommunicatorListData();
                comms.Applications = new List<CommunicatorPluginData>();
                foreach (ICommunicator communicator in applications)
                {
                    // Unavailable plugins are left out of the list.
                    if (communicator.IsApplicationAvailable)
                    {
                        CommunicatorPluginData data = new CommunicatorPluginData();
                        data.ApplicationName = communicator.ApplicationName;
                        data.SIPAddress = communicator.SIPAddress;
                        data.Endpoints = communicator.Endpoints;
                        data.Presence = communicator.Presence;
                        data.Groups = communicator.Groups;

                        comms.Applications.Add(data);
                    }
                }

                // Uses an empty DataContext, as every publish and subscribe call in this class
                // does.
                _publisher.Publish<CommunicatorListData>("CommunicatorPluginsList", string.Empty, comms);
            }            
        }

        public void PublishNewContactPage(string appName, List<Contact> contacts, bool previousItemsExist, bool followingItemsExist)
        {
            if (_publisher.IsConnected)
            {
                ContactPageData filterData = new ContactPageData();
                filterData.ApplicationName = appName;
                filterData.Contacts = contacts;
                filterData.PreviousItemsExist = previousItemsExist;
                filterData.FollowingItemsExist = followingItemsExist;

                // Topic for a single page that holds the whole list; page parts use a separate
                // topic.
                _publisher.Publish<ContactPageData>("NewCommunicatorContactsPage", string.Empty, filterData);
            }
        }

        public void PublishNewContactPagePart(string appName, List<Contact> contacts, bool previousItemsExist, bool followingItemsExist)
        {
            if (_publisher.IsConnected)
            {
                ContactPageData filterData = new ContactPageData();
                filterData.ApplicationName = appName;
                filterData.Contacts = contacts;
                filterData.PreviousItemsExist = previousItemsExist;
                filterData.FollowingItemsExist = followingItemsExist;

                // Sent by PublishContactPageInParts for each chunk, with the flags set from the
                // chunk's position.
                _publisher.Publish<ContactPageData>("NewCommunicatorContactsPagePart", string.Empty, filterData);
            }
        }
        
        public void PublishContactUpdate(string appName, List<Contact> contacts, string operation)
        {
            if (_publisher.IsConnected)
            {
                ContactData filterData = new ContactData();
                filterData.ApplicationName = appName;
                filterData.Contacts = contacts;
                filterData.Operation = operation;
                _publisher.Publish<ContactData>("CommunicatorContactUpdate", string.Empty, filterData);
            }
        }
        
        public void PublishPresence(string appName, string presence)
        {
            if (_publisher.IsConnected)
            {
                CommunicatorPresenceData data = new CommunicatorPresenceData();
                data.ApplicationName = appName;
                data.Presence = presence;
                _publisher.Publish<CommunicatorPresenceData>("CommunicatorClientPresenceUpdated", string.Empty, data);
            }
        }

        public void PublishGroupUpdate(string appName, List<string> groups)
        {
            if (_publisher.IsConnected)
            {
                CommunicatorGroupsData data = new CommunicatorGroupsData();
                data.ApplicationName = appName;
                data.Groups = groups;
                _publisher.Publish<CommunicatorGroupsData>("CommunicatorClientGroupsUpdated", string.Empty, data);
            }
        }

        public void PublishInCallStatusUpdate(string appName, bool inCall)
        {
            if (_publisher.IsConnected)
            {
                CommunicatorInCallData data = new CommunicatorInCallData();
                data.ApplicationName = appName;
                data.InCall = inCall;
                _publisher.Publish<CommunicatorInCallData>("CommunicatorClientInCallStatusUpdated", string.Empty, data);
            }
        }

        public void PublishClientExited(string appName, string presence)
        {
            if (_publisher.IsConnected)
            {
                CommunicatorPresenceData data = new CommunicatorPresenceData();
                data.ApplicationName = appName;
                data.Presence = presence;
                // The exit message reuses the presence payload and carries the last presence the
                // plugin reported.
                _publisher.Publish<CommunicatorPresenceData>("CommunicatorClientExited", string.Empty, data);
            }
        }

        private void subscriber_Connected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, "Communicator connector client now connected to TouchPoint Connector");

            // Create the subscriptions here (but after the connection has completed)
            try
            {
                // Note that any DataContext value must match the value used in the Publisher
                _subscriber.Subscribe<CommunicatorEnabledData>("EnableCommunicator", string.Empty, new Action<CommunicatorEnabledData>(OnEnableCommunicator));
                // Start and get-page requests share FilterContactsData, but only its
                // ApplicationName is passed on to CommunicatorApp.
                _subscriber.Subscribe<FilterContactsData>("StartSendingContactUpdates", string.Empty, new Action<FilterContactsData>(OnStartSendingContactUpdates));
                _subscriber.Subscribe<CommunicatorData>("StopSendingContactUpdates", string.Empty, new Action<CommunicatorData>(OnStopSendingContactUpdates));
                _subscriber.Subscribe<FilterContactsData>("GetContactsPage", string.Empty, new Action<FilterContactsData>(OnGetContactsPage));
                _subscriber.Subscribe<PresenceChangeRequest>("PresenceChangeRequest", string.Empty, new Action<PresenceChangeRequest>(OnPresenceChangeRequest));
                // ExitCommunicator carries a UserIdData, which is checked against the remembered
                // agent id before exiting.
                _subscriber.Subscribe<UserIdData>("ExitCommunicator", string.Empty, new Action<UserIdData>(OnExitCommunicator));
            }
            catch (Exception ex)
            {
                // Subscription failures are logged and not retried here.
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Communicator connector client encountered error whilst subscribing to TouchPoint commands: " + ex.Message);
            }
        }

        private void subscriber_Disconnected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine("CommunicatorConnectorClient: Subscriber disconnected");
        }


        private void OnEnableCommunicator(CommunicatorEnabledData data)
        {
            // The agent id is stored before the plugin is configured, so a later ExitCommunicator
            // for a different user is ignored.
            _agentId = data.UserId;
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Received EnableCommunicator command for {0}", _agentId));
            _communicator.InitialisePostLogin(data.ApplicationName, data.UserId, data.Config);
            // After the plugin is configured, the list of all available plugins is published, not
            // only the one just enabled.
            PublishApplicationsList(_communicator.Communicators);
        }

        private void OnStartSendingContactUpdates(FilterContactsData data)
        {
            // Publishes the current contacts and then streams changes until
            // StopSendingContactUpdates arrives.
            _communicator.StartSendingUpdates(data.ApplicationName);
        }

        private void OnStopSendingContactUpdates(CommunicatorData data)
        {
            _communicator.StopSendingUpdates(data.ApplicationName);
        }

        private void OnGetContactsPage(FilterContactsData data)
        {
            PagingDirection direction;
            Enum.TryParse<PagingDirection>(data.Direction, out direction);
            // Publishes the plugin's whole contact list, split into parts when it is longer than
            // the per-publish limit.
            _communicator.GetContactsPage(data.ApplicationName);
        }

        private void OnPresenceChangeRequest(PresenceChangeRequest data)
        {
            _communicator.UpdateAgentPresence(data.ApplicationName, data.Status);
        }

        private void OnExitCommunicator(UserIdData data)
        {
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Received ExitCommunicator command for {0}", data.UserId));
            // Exit proceeds when no agent has been enabled yet or when the ids match. For example,
            // after user a1 is enabled, an exit for b2 is ignored.
            if (_agentId == null || data.UserId == _agentId)
            {
                _communicator.ExitCommunicator();
            }
        }
    }
}
