namespace BELLALIN.IPC
{
    public enum AddrType
    {
        UNKNOWN_ADDR = 0,
        APP_ADDR = 1,
        TCP_ADDR = 2,
        SOCKET_ADDR = 3
    }

    /// <summary>
    /// Passed to the wire inverted: HTTP_YES is written as 0.
    /// </summary>
    internal enum HttpStat
    {
        HTTP_YES = 0,
        HTTP_NO = 1,
    }

    /// <summary>
    /// Values are powers of two, so levels can be combined as flags.
    /// </summary>
    public enum IPCInitLevel
    {
        IPCInitialService = 1, // refers to a call to "IPCAppInit" internally
        IPCRegister = 2, // refers to a call to "IPCApp.Register" internally
        IPCListen = 4 // refers to a call to "IPCApp.Listen" internally
    }
}
