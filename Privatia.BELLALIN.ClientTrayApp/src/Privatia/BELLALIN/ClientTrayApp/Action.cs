namespace Privatia.BELLALIN.ClientTrayApp
{
    /// <summary>
    /// What a registered hotkey does; HotKey maps each key code to one of these.
    /// </summary>
    public enum Action
    {
        None,
        Open,
        PickUp,
        HangUpReject,
        Hold,
        ToggleState,
        TransferConference,
        DialFromClipboard
    }
}
