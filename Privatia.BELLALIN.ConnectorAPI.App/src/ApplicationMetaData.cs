/*
 * Enumerations shared by the event and command types: kinds of agent, call and touch point events,
 * agent and call states, agent commands, and the entity an event concerns.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public enum AgentEventType
    {
        AgentStateChange,
        NewCall,        
    }

    /// <summary>
    /// Members here, as in the other enums, take implicit values from 0 in declared order, so
    /// Undefined is the default; inserting or reordering members shifts the numbers of all later
    /// ones.
    /// </summary>
    public enum AgentState
    {
        Undefined,
        Initialized,
        LoggedOut,
        Released,
        Available,
        LoggedIn,
        NotReady,
    }

    public enum AgentCommandType
    {
        GoAvailable,
        GoReleased
    }


    public enum EventEntity
    {
        Undefined,
        Agent,
        Call,
        Supervisor,
        MonitoredCall
    }

    public enum CallEventType
    {
        CallStateChange,
    }

    public enum CallState
    {
        Undefined,
        Ringing,
        InCall,
        OnHold,
        OnHoldByDPSAgent,
        WrapUp,
        Destructed,
        PickUpPending,
        PickUpFromHoldPending,
        Offered,
        Connecting,
        Connected,
        Finished
    
    }
    public enum TouchPointEventType
    {
        AgentStateChanged,

    }
}
