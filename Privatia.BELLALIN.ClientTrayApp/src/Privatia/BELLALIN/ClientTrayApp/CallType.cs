namespace Privatia.BELLALIN.ClientTrayApp
{
    /// <summary>
    /// The media type of an announced call, parsed from CallNotificationInfo.Type.
    /// </summary>
    public enum CallType
    {
        Undefined,
        Chat,
        Voip,
        Email,
        Voicemail,
        Callback
    }
}
