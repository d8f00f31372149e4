// Stand-in for the contact groups of the Lync desktop client (namespace Microsoft.Lync.Model.Group),
// as the Lync plug-in (006) reads them; see LyncClient.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Lync.Model
{
    /// <summary>A group as LyncClient.json describes it: its name and its contacts' URIs.</summary>
    class GroupData
    {
        public string Name { get; set; }
        public bool Distribution { get; set; }
        public List<string> Contacts { get; set; } = new List<string>();
    }
}

namespace Microsoft.Lync.Model.Group
{
    public class GroupMemberChangedEventArgs : EventArgs
    {
        public Contact Contact { get; internal set; }
    }

    public class GroupNameChangedEventArgs : EventArgs
    {
    }

    public class Group : IEnumerable<Contact>
    {
        private readonly LyncClient client;
        private GroupData data = new GroupData();

        internal Group(LyncClient client)
        {
            this.client = client;
        }

        public event EventHandler<GroupMemberChangedEventArgs> ContactAdded;
        public event EventHandler<GroupMemberChangedEventArgs> ContactRemoved;
        public event EventHandler<GroupNameChangedEventArgs> NameChanged;

        public string Name
        {
            get { return data.Name; }
        }

        internal bool Holds(string uri)
        {
            return data.Contacts.Contains(uri);
        }

        /// <summary>Takes the group's new data and raises NameChanged, ContactRemoved and ContactAdded.</summary>
        internal void Update(GroupData next)
        {
            GroupData previous = data;
            data = next;
            if (previous.Name != null && previous.Name != next.Name && NameChanged != null)
            {
                NameChanged(this, new GroupNameChangedEventArgs());
            }
            foreach (string uri in previous.Contacts.Except(next.Contacts))
            {
                if (ContactRemoved != null)
                {
                    ContactRemoved(this, new GroupMemberChangedEventArgs { Contact = client.ContactFor(uri) });
                }
            }
            foreach (string uri in next.Contacts.Except(previous.Contacts))
            {
                if (ContactAdded != null)
                {
                    ContactAdded(this, new GroupMemberChangedEventArgs { Contact = client.ContactFor(uri) });
                }
            }
        }

        public IEnumerator<Contact> GetEnumerator()
        {
            return data.Contacts.Select(client.ContactFor).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DistributionGroup : Group
    {
        internal DistributionGroup(LyncClient client) : base(client) { }
    }

    public class GroupCollection : List<Group>
    {
        internal GroupCollection(IEnumerable<Group> groups) : base(groups) { }
    }
}
