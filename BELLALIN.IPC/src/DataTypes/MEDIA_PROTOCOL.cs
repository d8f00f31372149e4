/*
 * Media protocol choice; UNDEFINED is 2, so a zero default reads as SIP.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum MEDIA_PROTOCOL
    {
        MEDIA_PROTOCOL_SIP = 0,
        MEDIA_PROTOCOL_H323 = 1,
        MEDIA_PROTOCOL_UNDEFINED = 2,
    }
}
