using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using NAudio.Wave;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.Connector.Common;
using PJSIPWrapper_COMLib;


namespace Privatia.BELLALIN.SIPService
{
    /// <summary>
    /// Contract interface decribes communication methods exploited by service
    /// </summary>
    [ServiceContract]
    public interface ISIPService
    {
        /// <summary>
        /// Initialiazes connection to SIP server and get IP address for local server
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/Initialize/?isPredictiveDialing={isPredictiveDialing}&transport={transport}&rtpStartPort={rtpStartPort}&isSRTPAgent={isSRTPAgent}&SRTPcaCertificateName={SRTPcaCertificateName}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult Initialize(bool isPredictiveDialing, int transport, int rtpStartPort, bool isSRTPAgent, string SRTPcaCertificateName);

        /// <summary>
        /// Specifies device IDs preferred to be used.
        /// Should be called after "Initialize" and before "Connect"
        /// If ID is not specified if should be set to -1, in this case nearest device with specified name will be used.
        /// If ID does not exist or name does not match any device system will try to use default ones
        /// </summary>
        /// <param name="microphoneId"></param>
        /// <param name="microphoneName"></param>
        /// <param name="speakerId"></param>
        /// <param name="speakerName"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/SetPreferredDevicesById/?microphoneId={microphoneId}&microphoneName={microphoneName}&speakerId={speakerId}&speakerName={speakerName}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult SetPreferredDevicesById(int microphoneId, string microphoneName, int speakerId, string speakerName);

        /// <summary>
        /// Connect to destination specified
        /// </summary>
        /// <param name="vcsIp"></param>
        /// <param name="callId"></param>
        /// <param name="agentId"></param>
        /// <param name="personId"></param>
        /// <param name="listenOnly"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/Connect/?vcsIp={vcsIp}&callId={callId}&agentId={agentId}&personId={personId}&listenOnly={listenOnly}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult Connect(string vcsIp, string callId, string agentId, string personId, bool listenOnly);

        /// <summary>
        /// Disconnect from destination
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/Disconnect", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult Disconnect();

        /// <summary>
        /// Get local server IP address
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetIPAddress", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<string> GetIPAddress();

        /// <summary>
        /// Retrieve list of audio input devices
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAudioInputDevices", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<List<AudioDevice>> GetAudioInputDevices();

        /// <summary>
        /// Retrieve list of audio output devices
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAudioOutputDevices", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<List<AudioDevice>> GetAudioOutputDevices();

        /// <summary>
        /// Get microphone volume
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetMicrophoneVolume", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<int> GetMicrophoneVolume();

        /// <summary>
        /// Get speaker volume
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/GetSpeakerVolume", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<int> GetSpeakerVolume();

        /// <summary>
        /// Set microphone volume
        /// </summary>
        /// <param name="volumeUnit"></param>
        [OperationContract]
        [WebGet(UriTemplate = "/SetMicrophoneVolume/?volumeUnit={volumeUnit}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult SetMicrophoneVolume(int volumeUnit);

        /// <summary>
        /// Set speaker volume
        /// </summary>
        /// <param name="volumeUnit"></param>
        [OperationContract]
        [WebGet(UriTemplate = "/SetSpeakerVolume/?volumeUnit={volumeUnit}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult SetSpeakerVolume(int volumeUnit);

        /// <summary>
        /// Mute microphone
        /// </summary>
        /// <param name="isMuted"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/MuteMicrophone/?isMuted={isMuted}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult MuteMicrophone(bool isMuted);

        /// <summary>
        /// Mute speaker
        /// </summary>
        /// <param name="isMuted"></param>
        [OperationContract]
        [WebGet(UriTemplate = "/MuteSpeaker/?isMuted={isMuted}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult MuteSpeaker(bool isMuted);

        /// <summary>
        /// Getting audio configuration with all params
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/GetAudioDevicesConfig", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ItemInfoResult<AudioDevicesConfig> GetAudioDevicesConfig();

        /// <summary>
        /// Checks if its at least one audio device exist
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/IsAudioDeviceExist", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult AudioDeviceExist();

        /// <summary>
        /// Finalize SIP interactions and close the app
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/Destruct", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult Destruct();

        /// <summary>
        /// Starts microphone visualization
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/StartMicrophoneVisualization/?microphoneId={microphoneId}&microphoneName={microphoneName}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult StartMicrophoneVisualization(int microphoneId, string microphoneName);

        /// <summary>
        /// Stops microphone visualization
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/StopMicrophoneVisualization", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult StopMicrophoneVisualization();

        /// <summary>
        /// Starts playing ringtone 
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="outputDeviceName"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/StartPlayingRingtone/?outputDeviceId={outputDeviceId}&outputDeviceName={outputDeviceName}",
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult StartPlayingRingtone(int outputDeviceId, string outputDeviceName);

        /// <summary>
        /// Stops playing ringtone
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/StopPlayingRingtone", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult StopPlayingRingtone();

        /// <summary>
        /// Sets ringtone for audio inbound calls
        /// </summary>
        /// <param name="ringtoneBlob"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "*", UriTemplate = "/SetSipRingtone", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CommandResult SetSipRingtone(byte[] ringtoneBlob);
    }

    /// <summary>
    /// Error codes comming from PJSIP wrapper
    /// </summary>
    public enum PJSIPWrapper_ErrorCodes
    {
        /// <summary>
        /// Each member has an explicit number, so a plain integer cast to this enum maps to the
        /// same member however the list is reordered. Renumbering a member changes what every
        /// integer received or stored elsewhere means, so new codes should take new numbers.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// This is the only member that names certificate validation; the other failures here
        /// concern the transport or the socket.
        /// </summary>
        TLSCertificateValidationFailed = 1,
        /// <summary>
        /// An integer outside 0 to 6 still casts to this enum without an exception. It then matches
        /// no named member, so a switch over these names reaches its default branch and
        /// Enum.IsDefined returns false.
        /// </summary>
        GeneralTransportError = 2,
        /// <summary>
        /// Timeout, refusal and shutdown each have their own code, so a caller can tell them apart
        /// instead of seeing only the general transport error above.
        /// </summary>
        TransportTimeoutError = 3,
        TransportRefusedError = 4,
        TransportShutdownError = 5,
        /// <summary>
        /// This is currently the highest value, so a range check written as value &lt;=
        /// TLSSocketFailureError has to be updated whenever a member is added after it.
        /// </summary>
        TLSSocketFailureError = 6
    }
}
