namespace Privatia.BELLALIN.ClientTrayApp
{
    /// <summary>
    /// Tray icon states. The value is the index into the trayIcons image list, and the name is
    /// the base name of an override file in the Images folder.
    /// </summary>
    public enum TrayImages
    {
        LoggedOut,
        Available,
        Released,
        Busy
    }
}
