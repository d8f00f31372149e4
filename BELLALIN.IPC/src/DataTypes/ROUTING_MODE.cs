/*
 * Routing mode: default, route, queue or reject, numbered 0 to 3.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum ROUTING_MODE
    {
        DEFAULT_ROUTING_MODE = 0, //means route or queue
        ROUTE_ROUTING_MODE = 1,
        QUEUE_ROUTING_MODE = 2,
        REJECT_ROUTING_MODE = 3,
    }
}
