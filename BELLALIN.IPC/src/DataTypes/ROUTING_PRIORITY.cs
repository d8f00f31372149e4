/*
 * Routing priority choice: default (0), least (1) or most (2).
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum ROUTING_PRIORITY
    {
        DEFAULT_ROUTING_PRIORITY = 0,
        LEAST_ROUTING_PRIORITY = 1,
        MOST_ROUTING_PRIORITY = 2
    }
}
