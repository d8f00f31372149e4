namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// The bit mask or replacement with VCS if it is initiator or remote. it can be OR
    /// </summary>
    public enum MEDIA_DISCONNECT_INITIATOR
    {
        /// <summary>
        /// Values are bits, so 3 means both sides started the disconnect.
        /// </summary>
        UNKNOWN_INITIATOR = 0,
        VCS_INITIATOR = 1,
        REMOTE_INITIATOR = 2
    }
}
