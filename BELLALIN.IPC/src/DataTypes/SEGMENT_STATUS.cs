/*
 * Segment status; IN_PROGRESS is 0, then GOOD (1) and BAD (2).
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum SEGMENT_STATUS
    {
        SEGMENT_INPROGRESS = 0,
        SEGMENT_GOOD = 1,
        SEGMENT_BAD = 2
    }
}
