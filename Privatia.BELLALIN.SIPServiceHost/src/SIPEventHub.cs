using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.ConnectorAPI.SIP;

namespace Privatia.BELLALIN.SIPServiceHost
{
  /// <summary>
  /// Each method relays its payload under an event name equal to its own name, so renaming one
  /// changes what subscribed clients receive.
  /// </summary>
  public class SIPEventHub : ConnectorHub
  {
    public void SessionStateChange(SessionStateChangeEventArgs data)
    {
      base.SendToSubscribers("SessionStateChange", data);
    }

    public void IncomingCall(object data)
    {
      base.SendToSubscribers("IncomingCall", data);
    }

    public void Test(object data)
    {
      base.SendToSubscribers("Test", data);
    }

    public void SRTPCertificateError(string data)
    {
      base.SendToSubscribers("SRTPCertificateError", data);
    }

    /// <summary>
    /// Carries the numeric error code as given.
    /// </summary>
    public void PJSIPError(int data)
    {
      base.SendToSubscribers("PJSIPError", data);
    }

    /// <summary>
    /// Sent on every sample, so this is the highest-volume event on the hub.
    /// </summary>
    public void MicrophoneVolumePeakSample(int volumePeak)
    {
      base.SendToSubscribers("MicrophoneVolumePeakSample", volumePeak);
    }

    public void PlaybackStoppedEvent(object data)
    {
      base.SendToSubscribers("PlaybackStoppedEvent", data);
    }

    public void AudioDeviceChanged(object data)
    {
      base.SendToSubscribers("AudioDeviceChanged", data);
    }

    public void SelectedMicrophoneAvailable(string name)
    {
      base.SendToSubscribers("SelectedMicrophoneAvailable", name);
    }

    public void SelectedMicrophoneUnavailable(string name)
    {
      base.SendToSubscribers("SelectedMicrophoneUnavailable", name);
    }

    public void SelectedSpeakerAvailable(string name)
    {
      base.SendToSubscribers("SelectedSpeakerAvailable", name);
    }

    public void SelectedSpeakerUnavailable(string name)
    {
      base.SendToSubscribers("SelectedSpeakerUnavailable", name);
    }
  }
}
