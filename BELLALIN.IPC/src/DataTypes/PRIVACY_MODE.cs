/*
 * Privacy mode; USER (1) and ID (2) occupy separate bits, so 1 | 2 gives 3.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum PRIVACY_MODE
    {
        PRIVACY_MODE_NONE = 0,
        PRIVACY_MODE_USER = 1,
        PRIVACY_MODE_ID = 2,
        PRIVACY_MODE_USER_ID = 3 //privacymodeUser + privacymodeId
    }
}
