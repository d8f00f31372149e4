/*
 * Disconnect reasons for session ID problems; values start at 1, so 0 has no name.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum CIS_DISCONNECT_REASON
    {
        CIS_INVALID_SESSION_ID = 1,
        CIS_SESSION_ID_ALREADY_EXIST = 2,
    }
}
