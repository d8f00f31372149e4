namespace BELLALIN.IPC.DataTypes
{
    /// <summary>
    /// The channel url to be processed.
    /// one url can occur for several send Media messages ( e.g. with different play Tones)
    /// </summary>
    public enum MEDIA_TYPES
    {
        /// <summary>
        /// Values are single bits so types can be OR-ed; 0xffff covers every defined bit.
        /// </summary>
        MEDIA_TYPE_UNSPECIFIED = 0,
        MEDIA_TYPE_VOICE = 1,
        MEDIA_TYPE_E_MAIL = 2,
        MEDIA_TYPE_CHAT = 4,
        MEDIA_TYPE_VOICE_MAIL = 8,
        MEDIA_TYPE_VIDEO = 16,
        MEDIA_TYPE_ALL = 0xffff           // use MEDIA_TYPE_ALL to release all media(voice mail, voice and email) for current session     
    }
}
