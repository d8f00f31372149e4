namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// Values travel as ints, so the numbers must not change; 0 is the success case, not an error.
    /// </summary>
    public enum IVR_DISCONNECT_REASON
    {
        /// <summary>
        /// The IVR script was successfully finished
        /// </summary>
        IVR_SUCCESSFUL = 0,

        /// <summary>
        /// Caller hung up early. No one answered
        /// </summary>
        IVR_CALLER_ABANDONED = 1,

        /// <summary>
        /// The IVR script disconnected because the agents line is no longer reachable
        /// </summary>
        IVR_SCRIPT_DISCONNECT = 2,

        /// <summary>
        /// The IVR script timed out because the agents line could not be reached
        /// </summary>
        IVR_DISCONNECT_TIMEOUT = 3,

        /// <summary>
        /// Caller left a voice mail after the script has finished
        /// </summary>
        IVR_CALLER_LEFT_VOICEMAIL = 4,

        /// <summary>
        /// Can not connect to the agents line because of insufficient resources
        /// </summary>
        IVR_RESOURCES_UNAVAILABLE = 5,

        /// <summary>
        /// The IVR script disconnected because the caller was bridged with the agents line
        /// </summary>
        IVR_CALL_BRIDGED = 6,
    }
}
