namespace BELLALIN.Types.Transports.Common
{
    /// <summary>Marks a message data class whose attributed properties the IPC adaptors turn into fields.</summary>
    public interface IMsgData
    {
    }
}
