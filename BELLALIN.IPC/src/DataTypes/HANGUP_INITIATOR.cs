namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// Values travel as ints, so the numbers must not change.
    /// </summary>
    public enum HANGUP_INITIATOR
    {
        HANGUP_BY_OTHER = 0, // Initiated by other call, component, script
        HANGUP_BY_REMOTE = 1,
    }
}
