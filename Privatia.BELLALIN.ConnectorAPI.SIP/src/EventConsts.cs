/*
 * Defines fixed string names for events, one public constant per event kind, so code can share a
 * single name instead of repeating a literal.
 */
namespace Privatia.BELLALIN.ConnectorAPI.SIP
{
    /// <summary>
    /// Because these members are const, their values are copied into each assembly that uses them
    /// when it compiles, so changing a value needs those assemblies rebuilt.
    /// </summary>
    public class EventConsts
    {
        public const string SESSION_STATE_CHANGE = "SessionStateChange";
        public const string INCOMING_CALL = "IncomingCall";
        public const string TEST = "Test";
        public const string SRTP_CERTIFICATE_ERROR = "SRTPCertificateError";
        public const string PJSIP_ERROR = "PJSIPError";
        public const string MICROPHONE_VOLUME_PEAK_SAMPLE = "MicrophoneVolumePeakSample";
        public const string PLAYBACK_STOPPED_EVENT = "PlaybackStoppedEvent";
        public const string AUDIO_DEVICE_CHANGED = "AudioDeviceChanged";
        public const string SELECTED_MICROPHONE_AVAILABLE = "SelectedMicrophoneAvailable";
        public const string SELECTED_MICROPHONE_UNAVAILABLE = "SelectedMicrophoneUnavailable";
        public const string SELECTED_SPEAKER_AVAILABLE = "SelectedSpeakerAvailable";
        public const string SELECTED_SPEAKER_UNAVAILABLE = "SelectedSpeakerUnavailable";
    }
}
