/*
 * Media direction; the zero default is receiveTransmit, covering both directions.
 */
namespace BELLALIN.IPC.DataTypes
{
    public enum MediaDirection
    {
        receiveTransmit = 0,
        receiveOnly = 1,
        transmitOnly = 2,
    }
}
