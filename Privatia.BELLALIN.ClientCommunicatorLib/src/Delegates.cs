using System;
namespace Privatia.BELLALIN.ClientCommunicatorLib
{
    /// <summary>
    /// Delegate prototype for function used to notify an agent that the the connection to an
    /// External communications application is down.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    public delegate void ConnectionUpatedDelegate(ICommunicator communicator);

    /// <summary>
    /// Delegate prototype for function used to notify an agent that portion of 
    /// the contact list has changed.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    /// <param name="updates">Details of the list update</param>
    public delegate void ContactsUpdatedDelegate(ICommunicator communicator, ContactUpdateEventArgs updates);

    /// <summary>
    /// Delegate prototype for function used to notify an agent that a group that the
    /// user is a member of has change status to online or offline.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    public delegate void GroupUpdatedDelegate(ICommunicator communicator);

    /// <summary>
    /// Delegate prototype for function used to notify an agent that the
    /// status of an activated inbound telephony call associated with the 
    /// logged in user has changed.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    public delegate void InCallStatusUpdatedDelegate(ICommunicator communicator);

   
    /// <summary>
    /// Delegate prototype for function used to request the agent log a debug message.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    /// <param name="level">The debug level of the dmebug message.</param>
    /// <param name="error">The message to be logged.</param>
    public delegate void LogMessageRaisedDelegate(ICommunicator communicator, string level, string error);

    /// <summary>
    /// Delegate prototype for function used to notify an agent that the
    /// presence of an remote endpoint has changed state.
    /// </summary>
    /// <param name="communicator">The communications object that raised the event.</param>
    public delegate void PresenceUpdatedDelegate(ICommunicator communicator);
}
