/*
 * Priority constants held as an enum: a gap of 1000000 and a limit of 100 user priorities.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum HARD_PRIORITY_DEFS
    {
        CMS_CALL_PRIORITY_GAP = 1000000,
        MAX_NUMBER_OF_USER_PRIORITIES = 100,
    }
}
