/*
 * Policy for hiding presentation information; UNKNOWN is -1, so 0 (DO_NOT_HIDE) stays the default
 * value.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum PRESENTATION_INDICATOR_POLICY
    {
        PRESENTATION_INDICATOR_POLICY_UNKNOWN = -1,
        PRESENTATION_INDICATOR_POLICY_DO_NOT_HIDE = 0,      /* Millennium Default */
        PRESENTATION_INDICATOR_POLICY_HIDE_FROM_AGENT = 1,
        PRESENTATION_INDICATOR_POLICY_HIDE_AT_ALL = 2,
    }
}
