/*
 * Interactivity mode: none (0, the enum's default value), interactive or non-interactive.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum INTERACTIVITYMODE_TYPE
    {
        NONE = 0,
        INTERACTIVE = 1,
        NON_INTERACTIVE = 2,
    }
}
