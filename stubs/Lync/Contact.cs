// Stand-in for the contacts of the Lync desktop client (Microsoft.Lync.Model.Contact and its
// information), as the Lync plug-in (006) reads them; see LyncClient.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Microsoft.Lync.Model
{
    public enum ContactInformationType
    {
        DisplayName,
        Activity,
        ContactEndpoints
    }

    public enum ContactEndpointType
    {
        Work,
        Mobile,
        Home,
        Other
    }

    public class ContactInformationChangedEventArgs : EventArgs
    {
        public IEnumerable<ContactInformationType> ChangedContactInformation { get; internal set; }
    }

    /// <summary>A contact (or the user) as LyncClient.json describes it.</summary>
    class ContactData
    {
        public string Uri { get; set; }
        public string DisplayName { get; set; }
        public string Activity { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public ContactAvailability Availability { get; set; }
        public List<ContactEndpoint> Endpoints { get; set; } = new List<ContactEndpoint>();
    }

    public class ContactEndpoint
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public ContactEndpointType Type { get; set; }
        public string DisplayName { get; set; }
        public string Uri { get; set; }
    }

    public class Contact
    {
        private readonly LyncClient client;
        private ContactData data;

        internal Contact(LyncClient client, ContactData data)
        {
            this.client = client;
            this.data = data;
        }

        public event EventHandler<ContactInformationChangedEventArgs> ContactInformationChanged;

        public string Uri
        {
            get { return data.Uri; }
        }

        /// <summary>The custom groups (not distribution groups) that hold this contact.</summary>
        public Group.GroupCollection CustomGroups
        {
            get { return new Group.GroupCollection(client.Groups.Where(g => !(g is Group.DistributionGroup) && g.Holds(Uri))); }
        }

        public object GetContactInformation(ContactInformationType type)
        {
            client.CheckSignedIn();
            object value = null;
            switch (type)
            {
                case ContactInformationType.DisplayName:
                    value = data.DisplayName;
                    break;
                case ContactInformationType.Activity:
                    value = data.Activity;
                    break;
                case ContactInformationType.ContactEndpoints:
                    value = data.Endpoints.Cast<object>().ToList();
                    break;
            }
            if (value == null)
            {
                throw new ItemNotFoundException(type + " of " + Uri + " is not known");
            }
            return value;
        }

        /// <summary>Takes the contact's new data and raises ContactInformationChanged with what changed.</summary>
        internal void Update(ContactData next)
        {
            var changed = new List<ContactInformationType>();
            if (next.DisplayName != data.DisplayName)
            {
                changed.Add(ContactInformationType.DisplayName);
            }
            if (next.Activity != data.Activity)
            {
                changed.Add(ContactInformationType.Activity);
            }
            if (JsonConvert.SerializeObject(next.Endpoints) != JsonConvert.SerializeObject(data.Endpoints))
            {
                changed.Add(ContactInformationType.ContactEndpoints);
            }
            data = next;
            if (changed.Count > 0 && ContactInformationChanged != null)
            {
                ContactInformationChanged(this, new ContactInformationChangedEventArgs { ChangedContactInformation = changed });
            }
        }
    }
}
