namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// Each value is one bit, so a setting may hold any combination.
    /// </summary>
    public enum RECORDING_AVAILABILITY
    {
        /// <summary>
        /// Value must be field of bitset
        /// </summary>
        raChat = 0x0001,
        /// <summary>
        /// Value must be field of bitset
        /// </summary>
        raMail = 0x0002,
        /// <summary>
        /// Value must be field of bitset
        /// </summary>
        raVCS = 0x0004,// this setting is relevant only for tenant recorder
    }
}
