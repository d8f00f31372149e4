namespace BELLALIN.IPC
{
    /// <summary>
    /// Values are written as whole ints, so any new marker must stay distinct from every existing
    /// one.
    /// </summary>
    internal enum IPCMessageVersion : int
    {
        Unknown = 0x01010101,           // Invalid value. Should never occur in messages

        UserInfo = 0x61616162,          // UserInfo block e.g. appName, objectName ... Was Version0 before
        RegularMessage = 0x30303030,    // See. pkg_messages.h / HeaderDefinition.h
    }
}
