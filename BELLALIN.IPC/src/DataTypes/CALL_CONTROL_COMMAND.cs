namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// Command IDs, keep in sync with VCS Backplane Data Model.doc
    /// </summary>
    public enum CALL_CONTROL_COMMAND
    {
        /// <summary>
        /// Hold instruction for a call
        /// </summary>
        CALL_CONTROL_HOLD = 0,

        /// <summary>
        /// Pickup a call that was placed on hold
        /// </summary>
        CALL_CONTROL_PICKUP = 1,

        /// <summary>
        /// Transfers the connected caller to agent consult, 3rd party or to a skill
        /// </summary>
        CALL_CONTROL_TRANSFER = 2,

        /// <summary>
        /// Hangup the call
        /// </summary>
        CALL_CONTROL_HANGUP = 3,

        /// <summary>
        /// End wrapup and set agents status back to ready
        /// </summary>
        CALL_CONTROL_WRAPUP = 4,

        /// <summary>
        /// A call from the agents desktop to a phone number
        /// </summary>
        CALL_CONTROL_CALLOUT = 5,

        /// <summary>
        /// Conference participants
        /// </summary>
        CALL_CONTROL_CONFERENCE = 6,

        /// <summary>
        /// Conference. Hangup Participants
        /// </summary>
        CALL_CONTROL_CONFERENCE_HANGUP_PARTICIPANTS = 7,

        /// <summary>
        /// Start call recording
        /// </summary>
        CALL_CONTROL_START_RECORDING = 8,

        /// <summary>
        /// Stop call recording
        /// </summary>
        CALL_CONTROL_STOP_RECORDING = 9,
    }
}
