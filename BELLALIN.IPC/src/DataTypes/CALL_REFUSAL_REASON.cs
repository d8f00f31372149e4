/*
 * Codes, numbered 0 to 6, for why a call offered to an agent was refused, from busy to not logged
 * in.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum CALL_REFUSAL_REASON
    {
        REFUSED_AGENT_BUSY = 0,
        REFUSED_SUPERVISOR_MONITOR = 1,
        REFUSED_AGENT_ACTIVECALL = 2,
        REFUSED_AGENT_A2A_CALL = 3,
        REFUSED_AGENT_PDPREV_CALL = 4, //predictive dialer or open preview call
        REFUSED_AGENT_RELEASED = 5,
        REFUSED_AGENT_NOTLOGGEDIN = 6,
    }
}
