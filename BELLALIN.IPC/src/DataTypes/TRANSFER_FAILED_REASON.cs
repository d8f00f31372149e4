/*
 * Transfer outcome code; 0 is success and 1 to 3 give the failure cause.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum TRANSFER_FAILED_REASON
    {
        TRANSFER_SUCCESSFUL = 0,
        TRANSFER_TIMEOUT = 1,
        TRANSFER_REFUSED = 2,
        TRANSFER_CS_ERROR = 3,
    }
}
