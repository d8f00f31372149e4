/*
 * Serializable contract holding microphone and speaker volume levels together with their two mute
 * flags.
 */
using System.Runtime.Serialization;

namespace Privatia.BELLALIN.SIPService
{
    [DataContract]
    public class AudioDevicesConfig
    {
        [DataMember]
        public int MicVolume { get; set; }

        [DataMember]
        public int SpeakerVolume { get; set; }

        [DataMember]
        public bool IsMicMuted { get; set; }

        [DataMember]
        public bool IsSpeakerMuted { get; set; }

    }
}
