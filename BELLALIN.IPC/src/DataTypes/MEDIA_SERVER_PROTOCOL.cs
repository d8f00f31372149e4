namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// The signalling protocol that the command will be sent with, almost corresponded to the MEDIA_TYPE
    /// </summary>
    public enum MEDIA_SERVER_PROTOCOL
    {
        /// <summary>
        /// NONE is 0, so an unset field means no media server protocol.
        /// </summary>
        MEDIA_SERVER_PROTOCOL_NONE = 0,
        MEDIA_SERVER_PROTOCOL_MSCML = 1,
        MEDIA_SERVER_PROTOCOL_RTSP = 2,
        MEDIA_SERVER_PROTOCOL_SIP = 3,
    }
}
