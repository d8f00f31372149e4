/*
 * Recording switches as single bits; VCS incoming (4) and outgoing (8) are separate.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum RECORDING_SWITCH
    {
        rsChat = 0x0001,
        rsMail = 0x0002,
        rsVCS_Incoming = 0x0004,
        rsVCS_Outgoing = 0x0008,
    }
}
