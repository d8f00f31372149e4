/*
 * Names an agent call's states, numbered explicitly from INITIAL = 0 to TERMINATED = 7.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum AGENT_CALL_STATE
    {
        INITIAL = 0,
        RINGING = 1,
        CALLOUT_PENDING = 2,
        PICKUP_PENDING = 3,
        IN_PROGRESS = 4,
        ON_HOLD = 5,
        WRAP_UP = 6,
        TERMINATED = 7,
    }
}
