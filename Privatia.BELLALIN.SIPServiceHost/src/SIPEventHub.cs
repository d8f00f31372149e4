/*
 * Hub that relays SIP, error and audio-device notifications to subscribers. Each method passes its
 * one argument unchanged, tagged with its own event constant, to the base hub's SendToSubscribers.
 * The class keeps no state of its own.
 */
using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.ConnectorAPI.SIP;

namespace Privatia.BELLALIN.SIPServiceHost
{
  public class SIPEventHub : ConnectorHub
  {
    /// <summary>
    /// Unlike the object-typed methods, this payload is typed as SessionStateChangeEventArgs.
    /// </summary>
    public void SessionStateChange(SessionStateChangeEventArgs data)
    {
      base.SendToSubscribers(EventConsts.SESSION_STATE_CHANGE, data);
    }

    public void IncomingCall(object data)
    {
      base.SendToSubscribers(EventConsts.INCOMING_CALL, data);
    }

    /// <summary>
    /// Test events go through the same path as real ones and carry whatever payload is given.
    /// </summary>
    public void Test(object data)
    {
      base.SendToSubscribers(EventConsts.TEST, data);
    }

    public void SRTPCertificateError(string data)
    {
      base.SendToSubscribers(EventConsts.SRTP_CERTIFICATE_ERROR, data);
    }

    /// <summary>
    /// The numeric error code is forwarded as is, with no mapping to a message here.
    /// </summary>
    public void PJSIPError(int data)
    {
      base.SendToSubscribers(EventConsts.PJSIP_ERROR, data);
    }

    public void MicrophoneVolumePeakSample(int volumePeak)
    {
      base.SendToSubscribers(EventConsts.MICROPHONE_VOLUME_PEAK_SAMPLE, volumePeak);
    }

    public void PlaybackStoppedEvent(object data)
    {
      base.SendToSubscribers(EventConsts.PLAYBACK_STOPPED_EVENT, data);
    }

    public void AudioDeviceChanged(object data)
    {
      base.SendToSubscribers(EventConsts.AUDIO_DEVICE_CHANGED, data);
    }

    /// <summary>
    /// The four selected-device methods send only the device name; the event constant alone says
    /// which device and whether it is available.
    /// </summary>
    public void SelectedMicrophoneAvailable(string name)
    {
      base.SendToSubscribers(EventConsts.SELECTED_MICROPHONE_AVAILABLE, name);
    }

    public void SelectedMicrophoneUnavailable(string name)
    {
      base.SendToSubscribers(EventConsts.SELECTED_MICROPHONE_UNAVAILABLE, name);
    }

    public void SelectedSpeakerAvailable(string name)
    {
      base.SendToSubscribers(EventConsts.SELECTED_SPEAKER_AVAILABLE, name);
    }

    public void SelectedSpeakerUnavailable(string name)
    {
      base.SendToSubscribers(EventConsts.SELECTED_SPEAKER_UNAVAILABLE, name);
    }
  }
}
