using System;
using System.Collections.Generic;
namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// Holds details about a entry in the buddy list.
    /// </summary>
    public class Contact
    {
         /// <summary>
        /// Inital value for string variables.
        /// </summary>
        private const string INITIAL_VAL = "None";

        /// <summary>
        /// The display name of the contact.
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// The sip address of the contact in the form sip: name@domain.
        /// </summary>
        public string SIPAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Current presence of the contact.
        /// </summary>
        public string Presence
        {
            set;
            get;
        }

        /// <summary>
        /// A list of the other groups this contact is a member of.
        /// </summary>
        public List<string> Groups
        {
            get; set;
        }

        /// <summary>
        /// A list of endpoints associated with the contact
        /// </summary>
        public List<CommunicatorEndpoint> Endpoints
        {
            get; set;
        }

        /// <summary>
        /// Constructs an empty user.
        /// </summary>
        public Contact()
        {
            // Every string starts as "None" rather than null, so a freshly built contact can be
            // shown or compared without null checks, but "None" can clash with a real value.
            DisplayName = INITIAL_VAL;
            SIPAddress = INITIAL_VAL;
            Presence = INITIAL_VAL;
            // Both lists start empty rather than null, so callers can enumerate or add to them at
            // once.
            Groups = new List<string>();
            Endpoints = new List<CommunicatorEndpoint>();
        }
    }

    /// <summary>
    /// An item of contact information representing an endpoint associated with a contact. Contacts 
    /// may or may not have multiple endpoints
    /// </summary>
    public class CommunicatorEndpoint
    {
        public string Name
        {
            get;
            set;
        }

        public string Type
        {
            get;set;
        }

        public string Uri
        {
            get;set;
        }

        /// <summary>
        /// Arguments are stored as given, with no check for null or empty values.
        /// </summary>
        public CommunicatorEndpoint(string name, string uri, string type)
        {
            Name = name;
            Uri = uri;
            Type = type;
        }
    }
}
