using System.Collections.Generic;

namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// A list of contacts
    /// </summary>
    public class ContactList : List<Contact>
    {
    }

    /// <summary>
    /// Event Args to indicate that a portion of the contact list has been
    /// updated
    /// </summary>
    public class ContactUpdateEventArgs
    {
        /// <summary>
        /// The updated contact list
        /// </summary>
        public List<Contact> Contacts
        {
            // This holds the same list instance that was passed in, so later changes to that list
            // show through here.
            get;
            private set;
        }

        /// <summary>
        /// The type of update that occurred
        /// </summary>
        public UpdateType Operation
        {
            get;
            private set;
        }

        /// <summary>
        /// Neither argument is checked, so a null contacts list reaches every handler unchanged.
        /// </summary>
        public ContactUpdateEventArgs(List<Contact> contacts, UpdateType op)
        {
            Contacts = contacts;
            Operation = op;
        }
    }

    /// <summary>
    /// Tells a handler whether the contacts in the event are changed, newly added or removed
    /// entries.
    /// </summary>
    public enum UpdateType
    {
        UPDATE,
        ADDITION,
        REMOVAL
    }
}
