// Stand-in for the Lync desktop client as the Lync plug-in (006) sees it through Microsoft.Lync.Model
// (the Lync client API, which needs a running Lync client on Windows). Only the members the plug-in
// calls. The client's state is the data file LyncClient.json beside this assembly (no file: no client
// is running). The file is re-read while the client runs and its changes are raised as the client's
// events; publishing the user's own presence writes it back into the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Lync.Model.Conversation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Microsoft.Lync.Model
{
    public enum ClientState
    {
        SignedOut,
        SigningOut,
        SignedIn
    }

    public enum ContactAvailability
    {
        None = 0,
        Free = 3500,
        Busy = 6500,
        DoNotDisturb = 9500,
        Away = 15500,
        Offline = 18500
    }

    public enum PublishableContactInformationType
    {
        Availability,
        ActivityId
    }

    public class ClientNotFoundException : Exception
    {
        public ClientNotFoundException(string message) : base(message) { }
    }

    public class NotSignedInException : Exception
    {
        public NotSignedInException(string message) : base(message) { }
    }

    public class ItemNotFoundException : Exception
    {
        public ItemNotFoundException(string message) : base(message) { }
    }

    public class ClientStateChangedEventArgs : EventArgs
    {
        public ClientState NewState { get; internal set; }
    }

    public class CustomAvailabilityState
    {
        public int Id { get; set; }
        public string Activity { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public ContactAvailability Availability { get; set; }
    }

    /// <summary>The content of LyncClient.json.</summary>
    class LyncData
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public ClientState State { get; set; }
        public ContactData Self { get; set; } = new ContactData();
        public List<ContactData> Contacts { get; set; } = new List<ContactData>();
        public List<GroupData> Groups { get; set; } = new List<GroupData>();
        public List<CustomAvailabilityState> CustomStates { get; set; } = new List<CustomAvailabilityState>();
        public int Conversations { get; set; }
    }

    public class LyncClient
    {
        private static readonly object sync = new object();
        private static LyncClient client;

        private readonly string file;
        private string text;
        private LyncData data = new LyncData();
        private readonly Dictionary<string, Contact> contacts = new Dictionary<string, Contact>();
        private readonly List<Group.Group> groups = new List<Group.Group>();
        private readonly Timer watch;

        public event EventHandler<ClientStateChangedEventArgs> StateChanged;

        public ClientState State { get { return data.State; } }
        public Self Self { get; private set; }
        public ContactManager ContactManager { get; private set; }
        public ConversationManager ConversationManager { get; private set; }

        /// <summary>The running client: the one described by LyncClient.json beside this assembly.</summary>
        public static LyncClient GetClient()
        {
            lock (sync)
            {
                if (client == null)
                {
                    string file = Path.Combine(Path.GetDirectoryName(typeof(LyncClient).Assembly.Location), "LyncClient.json");
                    if (!File.Exists(file))
                    {
                        throw new ClientNotFoundException("No Lync client is running (" + file + " not found)");
                    }
                    client = new LyncClient(file);
                }
                return client;
            }
        }

        private LyncClient(string file)
        {
            this.file = file;
            Self = new Self(this);
            ContactManager = new ContactManager(this);
            ConversationManager = new ConversationManager();
            Reload();
            watch = new Timer(_ => Reload(), null, 250, 250);
        }

        internal List<Group.Group> Groups
        {
            get { lock (sync) { return groups.ToList(); } }
        }

        internal Contact ContactFor(string uri)
        {
            lock (sync)
            {
                Contact contact;
                if (!contacts.TryGetValue(uri, out contact))
                {
                    contact = new Contact(this, new ContactData { Uri = uri });
                    contacts.Add(uri, contact);
                }
                return contact;
            }
        }

        internal void CheckSignedIn()
        {
            if (State != ClientState.SignedIn)
            {
                throw new NotSignedInException("The Lync client is not signed in");
            }
        }

        internal IList<CustomAvailabilityState> CustomStates
        {
            get { return data.CustomStates; }
        }

        /// <summary>Publishes the user's own availability and activity and writes them to the file.</summary>
        internal void PublishSelf(IDictionary<PublishableContactInformationType, object> info)
        {
            lock (sync)
            {
                CheckSignedIn();
                var self = JsonConvert.DeserializeObject<ContactData>(JsonConvert.SerializeObject(data.Self));
                object value;
                if (info.TryGetValue(PublishableContactInformationType.Availability, out value))
                {
                    self.Availability = (ContactAvailability)value;
                    self.Activity = self.Availability.ToString();
                }
                if (info.TryGetValue(PublishableContactInformationType.ActivityId, out value) && value != null)
                {
                    self.Activity = value.ToString();
                }
                data.Self = self;
                text = JsonConvert.SerializeObject(data, Formatting.Indented);
                File.WriteAllText(file, text);
            }
            Self.Contact.Update(data.Self);
        }

        private void Reload()
        {
            try
            {
                LyncData previous;
                List<Action> changes = new List<Action>();
                lock (sync)
                {
                    string newText = File.Exists(file) ? File.ReadAllText(file) : text;
                    if (newText == text)
                    {
                        return;
                    }
                    LyncData next;
                    try
                    {
                        next = JsonConvert.DeserializeObject<LyncData>(newText);
                    }
                    catch (JsonException)
                    {
                        // Being written: read again on the next turn.
                        return;
                    }
                    text = newText;
                    previous = data;
                    data = next;

                    changes.Add(() => Self.Contact.Update(next.Self));
                    foreach (var contactData in next.Contacts)
                    {
                        Contact contact = ContactFor(contactData.Uri);
                        changes.Add(() => contact.Update(contactData));
                    }
                    for (int i = 0; i < next.Groups.Count; i++)
                    {
                        // Groups are matched by position, so a new name at the same place is a rename.
                        if (i == groups.Count)
                        {
                            groups.Add(next.Groups[i].Distribution ? new Group.DistributionGroup(this) : new Group.Group(this));
                        }
                        Group.Group group = groups[i];
                        GroupData groupData = next.Groups[i];
                        changes.Add(() => group.Update(groupData));
                    }
                }

                foreach (Action change in changes)
                {
                    change();
                }
                ConversationManager.Update(previous.Conversations, data.Conversations);
                if (previous.State != data.State && StateChanged != null)
                {
                    StateChanged(this, new ClientStateChangedEventArgs { NewState = data.State });
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Lync client stand-in: " + ex);
            }
        }
    }

    public class Self
    {
        private readonly LyncClient client;

        internal Self(LyncClient client)
        {
            this.client = client;
            Contact = new Contact(client, new ContactData());
        }

        public Contact Contact { get; private set; }

        public IAsyncResult BeginPublishContactInformation(IDictionary<PublishableContactInformationType, object> info, AsyncCallback callback, object state)
        {
            Task task = Task.Factory.StartNew(s => client.PublishSelf(info), state);
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
            return task;
        }

        public void EndPublishContactInformation(IAsyncResult ar)
        {
            ((Task)ar).Wait();
        }

        public IList<CustomAvailabilityState> GetPublishableCustomAvailabilityStates(int lcid)
        {
            return client.CustomStates;
        }
    }

    public class ContactManager
    {
        private readonly LyncClient client;

        internal ContactManager(LyncClient client)
        {
            this.client = client;
        }

        public Group.GroupCollection Groups
        {
            get { return new Group.GroupCollection(client.Groups); }
        }

        public ContactSubscription CreateSubscription()
        {
            return new ContactSubscription();
        }
    }

    public class ContactSubscription
    {
        public IList<Contact> Contacts { get; } = new List<Contact>();

        public void AddContact(Contact contact)
        {
            Contacts.Add(contact);
        }

        public void RemoveContact(Contact contact)
        {
            Contacts.Remove(contact);
        }

        public void Unsubscribe()
        {
            Contacts.Clear();
        }
    }
}
