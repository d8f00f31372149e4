/*
 * Address type for outdialing; a phone number is the single value.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum OUTDIALING_ADDRESS_TYPE
    {
        DIALING_PHONENUMBER = 0
    }
}
