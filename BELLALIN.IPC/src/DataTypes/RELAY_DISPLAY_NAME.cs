/*
 * Whether a display name may be relayed; PROHIBITED is the zero default.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum RELAY_DISPLAY_NAME
    {
        PROHIBITED = 0,
        ALLOWED = 1
    }
}
