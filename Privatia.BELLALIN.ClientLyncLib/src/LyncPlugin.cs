/*
 * Adapts a running Lync client to the shared communicator interface, turning Lync client, group
 * and contact events into calls on the delegate properties the host assigns. Initialise attaches
 * to the client and its state events, and InitialiseWithConfig reads the preferred endpoints and
 * loads contacts if the client is already signed in. Loading subscribes to the members of every
 * non-distribution group, wraps each contact once in a ContactWrapper and then wraps the user's
 * own contact; signing out tears all of this down again. Presence also flows the other way through
 * SetPresence, which publishes availability and activity to Lync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LyncModel = Microsoft.Lync.Model;
using Clc = Privatia.BELLALIN.ClientCommunicatorLib;

namespace Privatia.BELLALIN.ClientLyncLib
{
    public partial class LyncPlugin : Privatia.BELLALIN.ClientCommunicatorLib.ICommunicator
    {
        public Privatia.BELLALIN.ClientCommunicatorLib.PresenceUpdatedDelegate PresenceUpdated { get; set; }
        public Privatia.BELLALIN.ClientCommunicatorLib.ContactsUpdatedDelegate ContactsUpdated { get; set; }
        public Privatia.BELLALIN.ClientCommunicatorLib.ConnectionUpatedDelegate ConnectionUpdated { get; set; }
        public Privatia.BELLALIN.ClientCommunicatorLib.GroupUpdatedDelegate GroupUpdated { get; set; }
        public Privatia.BELLALIN.ClientCommunicatorLib.InCallStatusUpdatedDelegate InCallStatusUpdated { get; set; }
        public Privatia.BELLALIN.ClientCommunicatorLib.LogMessageRaisedDelegate LogMessageRaised { get; set; }

        /// <summary>
        /// Null until Initialise obtains the client; SetPresence and InitialiseWithConfig check it
        /// before use.
        /// </summary>
        private LyncModel.LyncClient _client = null;
        private ContactWrapper _ownContact;
        /// <summary>
        /// One wrapper per subscribed contact; AddContact keeps entries unique by Uri.
        /// </summary>
        private List<ContactWrapper> _contacts = new List<ContactWrapper>();
        /// <summary>
        /// Groups whose handlers are attached, kept so RemoveAllContacts can detach them.
        /// </summary>
        private List<LyncModel.Group.Group> _groups = new List<LyncModel.Group.Group>();
        /// <summary>
        /// Created anew on each load; AddContact checks its Contacts to avoid subscribing a contact
        /// twice.
        /// </summary>
        private LyncModel.ContactSubscription _subscription = null;
        /// <summary>
        /// Compares by Uri, so a person who is in two groups is subscribed only once.
        /// </summary>
        ContactComparer _comparer = new ContactComparer();
        private bool isInVoiceCall;
        /// <summary>
        /// A status list must hold at least the activity and the availability.
        /// </summary>
        private const int MinStatusLength = 2;

        /// <summary>
        /// Set only when the config has a non-empty PreferredEndpoints; while it is null, wrappers
        /// get no endpoints.
        /// </summary>
        private string[] preferredEndpoints;

#region Properties

        public string ApplicationName
        {
            get
            {
                return "Lync";
            }
        }

        /// <summary>
        /// Returns an empty string, not null, before the own contact is loaded.
        /// </summary>
        public string SIPAddress
        {
            get
            {
                if (_ownContact != null)
                {
                    return _ownContact.ClientContact.SIPAddress;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns null rather than an empty list until the own contact is loaded.
        /// </summary>
        public List<Clc.CommunicatorEndpoint> Endpoints
        {
            get
            {
                if (_ownContact == null)
                {
                    return null;
                }
                else
                {
                    return _ownContact.ClientContact.Endpoints;
                }
            }
        }

        public bool IsApplicationAvailable { private set; get; }

        public List<Clc.Contact> Contacts
        {
            get
            {
                // Builds a new list from the wrappers on every read.
                return _contacts.Select(x => x.ClientContact).ToList<Privatia.BELLALIN.ClientCommunicatorLib.Contact>();
            }
        }

        public List<string> Groups
        {
            get
            {
                return _groups.Select(x => x.Name).ToList();
            }
        }

        public bool InCall
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reports "Offline" until the own contact exists, and after that the last activity the
        /// wrapper stored.
        /// </summary>
        public string Presence
        {
            get 
            {
                if (_ownContact == null)
                {
                    return "Offline";
                }
                return _ownContact.ClientContact.Presence; 
            }
        }

#endregion

        /// <summary>
        /// Only a LyncPresence is published; any other CommunicatorPresence is ignored without a
        /// log message. The call returns before Lync finishes, and completion is handled in the
        /// callback.
        /// </summary>
        public void SetPresence(Clc.CommunicatorPresence presence)
        {
            if ((_client != null) && (_ownContact != null))
            {
                try
                {
                    var lyncPresence = presence as LyncPresence;
                    if (lyncPresence != null)
                    {
                        // Availability and activity are published together in a single request.
                        var publishState = new Dictionary<LyncModel.PublishableContactInformationType, object>();
                        publishState.Add(LyncModel.PublishableContactInformationType.Availability, lyncPresence.AvailabilityId);
                        publishState.Add(LyncModel.PublishableContactInformationType.ActivityId, lyncPresence.Presence);

                        _client.Self.BeginPublishContactInformation(publishState,
                            ar =>
                            {
                                // Runs on the Lync callback thread, where the surrounding try
                                // block does not reach, so a rejected publish is caught here.
                                try
                                {
                                    _client.Self.EndPublishContactInformation(ar);
                                }
                                catch (Exception ex)
                                {
                                    LogMessage("Error", ex.ToString());
                                }
                            }, null);
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("Error", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Expects the activity at index 0 and the availability at index 1, so {"InAMeeting",
        /// "Busy"} becomes LyncPresence("InAMeeting", "Busy"). Any entries after the second are
        /// ignored.
        /// </summary>
        public void SetPresence(List<string> status)
        {
            if (status.Count < MinStatusLength)
            {
                LogMessage("Warning", "Received status does not contain minimum data to define client presence");
            }
            else
            {
                SetPresence(new LyncPresence(status[0], status[1]));
            }
        }

        public void Initialise()
        {

            // Set first so that wrappers log through this plugin. Because the delegate is static,
            // the plugin initialised last receives every wrapper's messages.
            ContactWrapper.RaiseContactLogMessage = delegate(string level, string message)
                        {
                            LogMessage(level, message);
                        };

            // A repeated call keeps the existing client and its handlers.
            if (_client == null)
            {
                try
                {
                    // If no client is running, _client stays null and IsApplicationAvailable stays
                    // false.
                    _client = LyncModel.LyncClient.GetClient();
                    _client.StateChanged += Client_StateChanged;
                    _client.ConversationManager.ConversationAdded += ConversationManager_ConversationUpdated;
                    _client.ConversationManager.ConversationRemoved += ConversationManager_ConversationUpdated;
                    IsApplicationAvailable = true;
                }
                catch (LyncModel.ClientNotFoundException clientNotFound)
                {
                    LogMessage("Error", clientNotFound.ToString());
                }
            }
        }

        public void InitialiseWithConfig(string agentId, Object config)
        {
            // Round-trips the untyped config through JSON to map it onto LyncConfigData, whatever
            // object type the host passes in.
            LyncConfigData data = (LyncConfigData)Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(config), typeof(LyncConfigData));

            if (data != null)
            {
                if (!string.IsNullOrEmpty(data.PreferredEndpoints))
                {
                    // "Line|WorkPhone" gives {"Line", "WorkPhone"}; the wrappers match these names
                    // case-insensitively.
                    preferredEndpoints = data.PreferredEndpoints.Split('|');
                }
            }

            // If the client is not yet signed in, contacts load later from Client_StateChanged on
            // SignedIn.
            if (_client != null && _client.State == LyncModel.ClientState.SignedIn)
            {
                InitialiseContacts();
            }
        }

        private void InitialiseContacts()
        {
            // Contacts are subscribed before the own contact is wrapped, so _subscription exists
            // before AddContact uses it. A second enable starts again from an empty list.
            RemoveAllContacts();
            SubscribeToContacts();

            _ownContact = new ContactWrapper(_client.Self.Contact, preferredEndpoints);
            _ownContact.ActivityChanged += OwnContact_ActivityChanged;

            GetCustomAvailabilities();
        }

        /// <summary>
        /// Writes the custom availability states for the current UI language to the console;
        /// nothing is stored.
        /// </summary>
        private void GetCustomAvailabilities()
        {
            // LyncClient.Self is an instance of the LyncSelf, from which we can get the publishable states using the GetPublishableCustomAvailabilityStates method  
            var publishableStates = _client.Self.GetPublishableCustomAvailabilityStates(System.Globalization.CultureInfo.CurrentUICulture.LCID);  
            foreach (var state in publishableStates)  
            {  
                Console.WriteLine(state.Id.ToString() + ", " + state.Activity + ", " + state.Availability.ToString());
            } 
        }

        /// <summary>
        /// Only ends the subscription; wrappers, group handlers and lists are left as they are.
        /// </summary>
        public void Close()
        {
            if (_subscription != null)
            {
                _subscription.Unsubscribe();
            }
        }

        /// <summary>
        /// Attaches handlers to each ordinary group before walking its members, while distribution
        /// groups are only written to the console. A group whose handling throws is logged and left
        /// out of _groups, and the other groups still load.
        /// </summary>
        private void SubscribeToContacts()
        {
            _subscription = _client.ContactManager.CreateSubscription();
            foreach (var group in _client.ContactManager.Groups)
            {
                if (group is LyncModel.Group.DistributionGroup)
                {
                    Console.WriteLine("DistributionGroup is " + group.Name);
                }
                else
                {
                    Console.WriteLine("Found Group: " + group.Name);
                    try
                    {
                        group.ContactAdded += Group_ContactAdded;
                        group.ContactRemoved += Group_ContactRemoved;
                        group.NameChanged += Group_NameChanged;

                        foreach (LyncModel.Contact contact in group)
                        {
                            AddContact(contact);
                        }
                        _groups.Add(group);
                    }
                    catch (Exception ex)
                    {
                        LogMessage("Warning", "Failed to add contacts from Group: " + group.Name);
                        LogMessage("Warning", "Exception " + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new wrapper, or null when the contact is already subscribed or subscribing
        /// throws. Group_ContactAdded uses the null to skip the ADDITION notice.
        /// </summary>
        private ContactWrapper AddContact(LyncModel.Contact contact)
        {
            if (!_subscription.Contacts.Contains(contact, _comparer))
            {
                ContactWrapper cWrapper = null;
                try
                {
                    _subscription.AddContact(contact);
                    cWrapper = new ContactWrapper(contact, preferredEndpoints);
                    cWrapper.ActivityChanged += ContactWrapper_ActivityChanged;
                    _contacts.Add(cWrapper);
                }
                catch (Exception ex)
                {
                    LogMessage("Warning", string.Format("Failed to add contact for : {0} due to {1}", contact.Uri, ex.ToString()));
                }
                return cWrapper;
            }
            return null;
        }

        /// <summary>
        /// Matches by Uri, removes the contact from the subscription and detaches both handlers
        /// before dropping the wrapper. An unknown contact changes nothing.
        /// </summary>
        private void RemoveContact(LyncModel.Contact contact)
        {
            ContactWrapper result = _contacts.Find(cWrapper => cWrapper.LyncContact.Uri == contact.Uri);
            if (result != null)
            {
                _subscription.RemoveContact(result.LyncContact);
                result.ActivityChanged -= ContactWrapper_ActivityChanged;
                result.Remove();
                _contacts.Remove(result);
            }
        }

        /// <summary>
        /// Detaches every handler this class attached to wrappers and groups and empties the lists.
        /// The subscription object itself is kept.
        /// </summary>
        private void RemoveAllContacts()
        {
            if (_ownContact != null)
            {
                _ownContact.ActivityChanged -= OwnContact_ActivityChanged;
                _ownContact.Remove();
                _ownContact = null;
            }

            if (_subscription != null)
            {
                _subscription.Contacts.Clear();
            }
            foreach (var contact in _contacts)
            {
                contact.ActivityChanged -= ContactWrapper_ActivityChanged;
                contact.Remove();
            }
            _contacts.Clear();
            foreach (var group in _groups)
            {
                group.ContactAdded -= Group_ContactAdded;
                group.ContactRemoved -= Group_ContactRemoved;
                group.NameChanged -= Group_NameChanged;
            }
            _groups.Clear();
        }

        /// <summary>
        /// Prefixes each message with the plugin name; the message is dropped when no host listener
        /// is set.
        /// </summary>
        private void LogMessage(string level, string message)
        {
            if (LogMessageRaised != null)
            {
                LogMessageRaised(this, level, "Lync Plugin: " + message);
            }
        }


        /// <summary>
        /// SignedIn and the two sign-out states raise ConnectionUpdated, while other states are
        /// only written to the console.
        /// </summary>
        void Client_StateChanged(object sender, LyncModel.ClientStateChangedEventArgs e)
        {
            Console.WriteLine(e.NewState.ToString());
            bool previouslyAvailable = IsApplicationAvailable;
            bool callConnectionUpdate = false;
            switch (e.NewState)
            {
                case LyncModel.ClientState.SignedIn:
                    callConnectionUpdate = true;
                    // Contacts are loaded when coming from unavailable, or when none are loaded yet:
                    // the flag is true from Initialise, also while the client is signed out.
                    if (!previouslyAvailable || _ownContact == null)
                    {
                        InitialiseContacts();
                    }
                    IsApplicationAvailable = true;
                    break;
                case LyncModel.ClientState.SignedOut:
                case LyncModel.ClientState.SigningOut:
                    IsApplicationAvailable = false;
                    callConnectionUpdate = true;

                    // Contacts are also cleared on SigningOut, so listeners see an empty list
                    // before sign-out completes.
                    RemoveAllContacts();
                break;
            }

            // Raised after contacts have been loaded or cleared, so a listener that reads Contacts
            // sees the new state.
            if (callConnectionUpdate)
            {
                if (ConnectionUpdated != null)
                {
                    ConnectionUpdated(this);
                }
            }
        }

        void OwnContact_ActivityChanged(object sender, EventArgs e)
        {
            if (PresenceUpdated != null)
            {
                PresenceUpdated(this);
            }
        }

        /// <summary>
        /// Sends only the changed contact, as an UPDATE.
        /// </summary>
        void ContactWrapper_ActivityChanged(object sender, EventArgs e)
        {
            if (ContactsUpdated != null)
            {
                var contactWrapper = sender as ContactWrapper;
                var contacts = new List<Clc.Contact>();
                contacts.Add(contactWrapper.ClientContact);
                ContactsUpdated(this, new Clc.ContactUpdateEventArgs(contacts, Clc.UpdateType.UPDATE));
            }
        }

        /// <summary>
        /// For a contact that is already subscribed, for example one added to a second group,
        /// AddContact returns null and no ADDITION is sent.
        /// </summary>
        void Group_ContactAdded(object sender, LyncModel.Group.GroupMemberChangedEventArgs e)
        {
            ContactWrapper cWrapper = AddContact(e.Contact);
            if ((cWrapper != null) && (ContactsUpdated != null))
            {
                var contacts = new List<Privatia.BELLALIN.ClientCommunicatorLib.Contact>();
                contacts.Add(cWrapper.ClientContact);
                ContactsUpdated(this, new Clc.ContactUpdateEventArgs(contacts, Clc.UpdateType.ADDITION));
            }
        }

        /// <summary>
        /// Groups are read again from Lync. If none remain, the contact is unsubscribed and a
        /// REMOVAL is sent; otherwise an UPDATE carries the remaining groups, so someone in A and B
        /// who leaves A is updated to just B.
        /// </summary>
        void Group_ContactRemoved(object sender, LyncModel.Group.GroupMemberChangedEventArgs e)
        {
            var matches = _contacts.Where(x => x.LyncContact.Uri == e.Contact.Uri).ToList();
            if (matches.Count() > 0)
            {
                // Update groups for contact
                matches[0].UpdateGroups();

                bool isStillContact = matches[0].ClientContact.Groups.Count > 0;

                if (!isStillContact)
                {
                    RemoveContact(e.Contact);
                }

                if (ContactsUpdated != null)
                {
                    var contacts = new List<Privatia.BELLALIN.ClientCommunicatorLib.Contact>();
                    contacts.Add(matches[0].ClientContact);

                    if (isStillContact)
                    {
                        ContactsUpdated(this, new Clc.ContactUpdateEventArgs(contacts, Clc.UpdateType.UPDATE));
                    }
                    else
                    {
                        ContactsUpdated(this, new Clc.ContactUpdateEventArgs(contacts, Clc.UpdateType.REMOVAL));
                    }
                }
            }
        }

        /// <summary>
        /// Raises GroupUpdated first, then a single UPDATE holding each contact in the renamed
        /// group with its group names refreshed. With no ContactsUpdated listener, the names are
        /// not refreshed here.
        /// </summary>
        void Group_NameChanged(object sender, LyncModel.Group.GroupNameChangedEventArgs e)
        {
            var contacts = new List<Privatia.BELLALIN.ClientCommunicatorLib.Contact>();

            try
            {
                var group = sender as LyncModel.Group.Group;

                // Group details have changed
                if (GroupUpdated != null)
                {
                    GroupUpdated(this);
                }

                // Update contacts
                if (ContactsUpdated != null)
                {
                    foreach (var contact in _contacts)
                    {
                        if ((contact.LyncContact.CustomGroups != null) && contact.LyncContact.CustomGroups.Contains(group))
                        {
                            // Update groups for contact
                            contact.UpdateGroups();
                            contacts.Add(contact.ClientContact);
                        }
                    }

                    if (contacts.Count > 0)
                    {
                        // Sent with the UPDATE update type, which is also used here for
                        // group-only changes.
                        ContactsUpdated(this, new Clc.ContactUpdateEventArgs(contacts, Clc.UpdateType.UPDATE));
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("Error", ex.ToString());
            }
            
        }

        public LyncPlugin()
        {
        }
    }
}
