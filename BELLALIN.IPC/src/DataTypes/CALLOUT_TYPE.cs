/*
 * Lists kinds of outgoing calls, numbered 0 to 6; preview calls have separate open and close
 * values.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum CALLOUT_TYPE
    {
        CALLOUT_TYPE_PHONE = 0,
        CALLOUT_TYPE_CALLBACK = 1,
        CALLOUT_TYPE_EXTERNAL_TRANSFER = 2,
        CALLOUT_TYPE_AGENT_TO_AGENT = 3,
        CALLOUT_TYPE_PREDICTIVE_DIALER = 4,
        CALLOUT_TYPE_OPEN_PREVIEW = 5,
        CALLOUT_TYPE_CLOSE_PREVIEW = 6,
    }
}
