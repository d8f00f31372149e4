/*
 * Records who or what ended a call, from caller (0) to a failed dialing plan (6).
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum HANGUP_REASON
    {
        HANGUP_CALLER = 0,
        HANGUP_AGENT = 1,
        HANGUP_DIALOUT_FAILED = 2,
        HANGUP_SCRIPT = 3,
        HANGUP_CONFERENCED = 4,
        HANGUP_CALLTIMEOUT = 5,
        HANGUP_DIALING_PLAN_FAILED = 6
    };
}
