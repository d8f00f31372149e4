/*
 * Tells how an e-mail entered: arrival, reply, forward or pulled.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum EMAIL_TYPE
    {
        ARRIVAL = 0,
        REPLY = 1,
        FORWARD = 2,
        PULLED = 3
    }
}
