using System.Collections.Generic;

namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// Common interface implemented for all Instant Messaging applications
    /// that the agent may associate with.
    /// </summary>
    public interface ICommunicator
    {
        /// <summary>
        /// Called when the presence of a contact changes.
        /// </summary>
        PresenceUpdatedDelegate PresenceUpdated
        {
            // Each notification is a settable delegate property rather than an event, so assigning
            // one handler replaces any handler already set, and the property is null until
            // something is assigned.
            get; set;
        }

        /// <summary>
        /// Called when a portion of the contact list is updated.
        /// </summary>
        ContactsUpdatedDelegate ContactsUpdated
        {
            get; set;
        }

        /// <summary>
        /// Called when the communication link is lost and then
        /// re-established.
        /// </summary>
        ConnectionUpatedDelegate ConnectionUpdated
        {
            // The delegate receives only the communicator, so a handler has to read its properties
            // to find out the new state.
            get; set;
        }

        /// <summary>
        /// Called when a group the user is a member of changes status.
        /// </summary>
        GroupUpdatedDelegate GroupUpdated
        {
            get; set;
        }

        /// <summary>
        /// Called whnever the status of an in-progress call changes, including 
        /// call accepted, call muted and unmuted and call terminated.
        /// </summary>
        InCallStatusUpdatedDelegate InCallStatusUpdated
        {
            // Only the communicator is passed, so a handler reads InCall to learn the current
            // state.
            get; set;
        }

        /// <summary>
        /// Called when a debug message should be recorded.
        /// </summary>
        LogMessageRaisedDelegate LogMessageRaised
        {
            // The level is a plain string, so its values are agreed between the communicator and
            // the agent rather than fixed here.
            get; set;
        }

        /// <summary>
        /// Name of the application encapsulated by this instant messanger.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// SIP address of the logged in user
        /// </summary>
        string SIPAddress { get; }

        /// <summary>
        /// Endpoints associated with the logged in user
        /// </summary>
        List<CommunicatorEndpoint> Endpoints { get; }

        /// <summary>
        /// return true if this communicator should can appear in a list
        /// of communicators that may be associated.
        /// </summary>
        bool IsApplicationAvailable { get; }

        /// <summary>
        /// Presence of the user encapsulated by this instant messanger.
        /// </summary>
        string Presence { get; }

        /// <summary>
        /// A list of the contacts in the communications application.
        /// </summary>
        List<Contact> Contacts { get; }

        /// <summary>
        /// A list of the groups available to this user.
        /// </summary>
        List<string> Groups { get;  }

        /// <summary>
        /// Indicates if the agent has an incomming call.
        /// </summary>
        bool InCall { get; }

        /// <summary>
        /// Initalises Instant messanging with the contact list.
        /// </summary>
        void Initialise();

        /// <summary>
        /// Initialises the communicator ready for use by a specific agent
        /// This may include presenting the user with a login UI or 
        /// automatically connection to the service
        /// </summary>
        /// <param name="agentId">The agent that is using this communicator</param>
        /// <param name="config">Communicator specific configuration data</param>
        void InitialiseWithConfig(string agentId, object config);

        /// <summary>
        /// Sets the presence of the user encapsulated by this instant messanger.
        /// </summary>
        void SetPresence(CommunicatorPresence presence);

          /// <summary>
        /// Sets the presence of the user.
        /// </summary>
        /// <param name="status">List of values which might
        /// determine the presence e.g. availablility, activity
        /// location etc</param>
        void SetPresence(List<string> status);

        /// <summary>
        /// Called when this communications is no longer required.
        /// </summary>
        void Close();
    }
}
