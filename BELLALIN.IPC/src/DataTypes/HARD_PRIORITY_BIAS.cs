/*
 * Three fixed priority bias levels spaced far apart: 0, 50000000 and 99000000.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum HARD_PRIORITY_BIAS
    {
        HARD_PRIORITY_BIAS_CRITICAL = 0,
        HARD_PRIORITY_BIAS_NORMAL = 50000000,
        HARD_PRIORITY_BIAS_LOWEST = 99000000
    }
}
