namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Media of a recorded call, under the names this service uses (FFmpegService and
    /// ScreenRecordingService spell some differently); the values are those of
    /// BELLALIN.Types.MediaStreamTypes, whose members carry MEDIASTREAM_ names.
    /// </summary>
    public enum MediaStreamTypes
    {
        Chat = global::BELLALIN.Types.MediaStreamTypes.MEDIASTREAM_CHAT,
        IM = Chat,
        E_Mail = global::BELLALIN.Types.MediaStreamTypes.MEDIASTREAM_EMAIL,
        Email = E_Mail,
        VoIP = global::BELLALIN.Types.MediaStreamTypes.MEDIASTREAM_VOIP,
        Voice = VoIP,
        CallBack = global::BELLALIN.Types.MediaStreamTypes.MEDIASTREAM_CALLBACK,
        VoiceMail = global::BELLALIN.Types.MediaStreamTypes.MEDIASTREAM_VOICEMAIL
    }
}
