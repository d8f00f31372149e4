/*
 * E-mail outcome; NO_ACTION is 0 and the others sit on separate bits 1, 2 and 4.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum EMAIL_RESULT
    {
        NO_ACTION = 0x00,
        WAS_REPLIED_OR_FORWARDED = 0x01,
        WAS_DEFERRED = 0x02,
        WAS_HANGED_UP = 0x04
    }
}
