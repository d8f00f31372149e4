/*
 * Selects a target database: landlord history, tenant history or tenant recording.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum DATABASE_TYPE
    {
        LANDLORD_HISTORY = 0,
        TENANT_HISTORY = 1,
        TENANT_RECORDING = 2,
    }
}
