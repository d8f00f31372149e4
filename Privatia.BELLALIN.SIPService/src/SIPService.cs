/*
 * Runs a single-instance WCF service that drives a PJSIP COM wrapper for one SIP call at a time.
 * It also controls the call's audio devices, volumes, microphone visualization and ringtone, and
 * forwards call and device events through a SignalR connector client. Initialize builds the
 * wrapper, subscribes to its events, connects the event client and creates the visualization and
 * ringtone helpers; most other calls need it first and otherwise return a not-initialized failure.
 * Connect and the incoming-call path both replace the current session, Disconnect hangs it up, and
 * Destruct tears the wrapper down so Initialize can run again. Most wrapper operations run under
 * one shared lock and report failures in a result object instead of throwing.
 */
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using PJSIPWrapper_COMLib;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Web;
using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI;
using Privatia.BELLALIN.ConnectorAPI.SIP;
using System.Security.Cryptography.X509Certificates;
using NAudio.CoreAudioApi;

namespace Privatia.BELLALIN.SIPService
{
    /// <summary>
    /// With one service instance and concurrent dispatch, requests can run on several threads at
    /// once against the same fields. That is why wrapper access and session changes are serialized
    /// through mPJSIPLock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SIPService : ISIPService
    {
        #region global variables
        /// <summary>
        /// Created by Initialize and set back to null by Destruct. Code that reads it first checks
        /// IsInitialized so that a destroyed wrapper is not touched.
        /// </summary>
        private PJSIPWrapper mPJSIPWrapper;
        /// <summary>
        /// Guards the wrapper and the current session. Monitor locks are re-entrant, so nested
        /// calls on the same thread do not deadlock when they take the lock again, such as Connect
        /// into SetPreferredDevicesById into IsAudioDeviceExist, or Answer into Disconnect.
        /// </summary>
        private object mPJSIPLock = new object();
        /// <summary>
        /// Holds at most one live call. Connect and Answer hang up any existing session before
        /// storing a new one, and Disconnect clears it.
        /// </summary>
        private IPJSIPSession mCurrentSession;
        /// <summary>
        /// Created once on the first successful Initialize and kept through later Destruct and
        /// Initialize cycles. It stays null before that, which is why the device-change handlers
        /// publish through a null-conditional call.
        /// </summary>
        private IConnectorClient rtfClient;
        /// <summary>
        /// Set up in the constructor, so logging works before Initialize. It is also shared with
        /// the device notifier and the visualization and ringtone helpers.
        /// </summary>
        FileLog mFileLog;
        /// <summary>
        /// Static, so the flag belongs to the type rather than the instance. Initialize sets it
        /// from the wrapper's own Initialize result, and Destruct clears it before destroying the
        /// wrapper.
        /// </summary>
        public static bool IsInitialized { get; set; }
        /// <summary>
        /// Set when an incoming call is auto-answered and cleared by Disconnect. Each session-state
        /// event carries this value to clients.
        /// </summary>
        public bool IsEarlyMediaEstablished {  get; set; }
        /// <summary>
        /// Passed to GetNumberOfDevices to count microphones; speakerKey selects speakers in the
        /// same call.
        /// </summary>
        const int micKey = 0;
        const int speakerKey = 1;

        /// <summary>
        /// These four properties hold the last device pair the wrapper accepted in
        /// SetPreferredDevicesById. Connect reapplies them, and the device-state handlers match OS
        /// names against the two name properties. The names stay null until the first successful
        /// call.
        /// </summary>
        public int SpeakerId { get; set; }
        public int MicrophoneId { get; set; }
        public string SpeakerName { get; set; }
        public string MicrophoneName { get; set; }

        /// <summary>
        /// Created once in the constructor. Its events are wired there, so device notifications can
        /// arrive before Initialize and after Destruct.
        /// </summary>
        private readonly AudioDeviceChangeNotifier mAudioDeviceChangeNotifier;
        private MicrophoneVisualization microphoneVisualization;
        private RingtonePlayback ringtonePlayback;
        private bool IsInitiatePDSCall;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the log path by expanding environment variables in the LogsDir setting and
        /// appending the service's subfolder and file name. The debug level comes from the
        /// DebugLevel setting, and if that value does not parse as a DebugLevelType, Debug is used
        /// instead.
        /// </summary>
        public SIPService()
        {
            string strFileName = Path.Combine(Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings["LogsDir"]), @"SIPService\SIPService.txt");
            mFileLog = new FileLog(strFileName, 10);
            mFileLog.TimeFormatString = "MM/dd/yyyy HH:mm:ss:fff ";

            DebugLevelType debugLevel;
            if (Enum.TryParse(ConfigurationManager.AppSettings["DebugLevel"], out debugLevel))
            {
                mFileLog.DebugLevel = debugLevel;
            }
            else
            {
                mFileLog.DebugLevel = DebugLevelType.Debug;
            }

            mFileLog.PrintDebugLevel = true;
            mFileLog.WriteLine("Started SIPService");
            // The null-conditional chain means a missing version attribute logs an empty value
            // instead of throwing.
            mFileLog.WriteLine("File version: " + Assembly.GetExecutingAssembly()?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version);
            mFileLog.WriteLine("Product version: " + Assembly.GetExecutingAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion);

            // The handlers are subscribed once here for the service's lifetime and are not tied to
            // the wrapper's Initialize and Destruct cycle.
            mAudioDeviceChangeNotifier = new AudioDeviceChangeNotifier();
            mAudioDeviceChangeNotifier.Logger = mFileLog;
            mAudioDeviceChangeNotifier.DeviceAdded += AudioDeviceChangeNotifier_DeviceAdded;
            mAudioDeviceChangeNotifier.DefaultDeviceChanged += AudioDeviceChangeNotifier_DefaultDeviceChanged;
            mAudioDeviceChangeNotifier.DeviceRemoved += AudioDeviceChangeNotifier_DeviceRemoved;
            mAudioDeviceChangeNotifier.DeviceStateChanged += AudioDeviceChangeNotifier_DeviceStateChanged;
            mAudioDeviceChangeNotifier.InputDeviceStateChanged += AudioDeviceChangeNotifier_InputDeviceStateChanged;
            mAudioDeviceChangeNotifier.OutputDeviceStateChanged += AudioDeviceChangeNotifier_OutputDeviceStateChanged;
        }
        #endregion

        #region methods
        #region helper methods

        /// <summary>
        /// Returns true only when the wrapper reports at least one microphone and at least one
        /// speaker. For example, two microphones and zero speakers gives false. Every exception,
        /// including the not-initialized one, is logged and turned into false, so callers cannot
        /// tell a missing device from an uninitialized wrapper.
        /// </summary>
        bool IsAudioDeviceExist()
        {
            bool isAudioDeviceExist = false;
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.IsAudioDeviceExist - Checking if there are at least one microphone and one speaker enabled");

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    isAudioDeviceExist = mPJSIPWrapper.GetNumberOfDevices(micKey) > 0
                        && mPJSIPWrapper.GetNumberOfDevices(speakerKey) > 0;

                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.IsAudioDeviceExist: isAudioDeviceExist = " + isAudioDeviceExist);
                }
            }
            catch (Exception ex)
            {
                mFileLog.WriteLine(DebugLevelType.Error, "SIPService : Error while Checking if audio devices exist for SIP. " + ex.Message);
            }

            return isAudioDeviceExist;
        }

        /// <summary>
        /// Accepts a wrapper-offered session as the current call. Any existing session is hung up
        /// first, and the new one is answered and marked as having early media. Errors are only
        /// logged, so the caller gets no failure signal.
        /// </summary>
        void Answer(IPJSIPSession session)
        {
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Answer : Got early media. Need to answer media call immediately.");

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    // Disconnect re-enters the same lock on this thread. It also resets
                    // IsEarlyMediaEstablished, which is set again below.
                    if (mCurrentSession != null)
                    {
                        Disconnect();
                    }

                    mCurrentSession = session;
                    mCurrentSession.Answer();
                    IsEarlyMediaEstablished = true;
                }
            }
            catch (Exception ex)
            {
                string message = "Error while answering SIP call. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, message);
            }
        }
        #endregion

        #region audio device related
        /// <summary>
        /// Applies a microphone and speaker pair to the wrapper. Only when the wrapper accepts it
        /// are the ids and names stored in the properties that Connect and the device-state
        /// handlers use later. It fails without calling the wrapper if SIP is not initialized or
        /// either device kind has zero entries.
        /// </summary>
        public CommandResult SetPreferredDevicesById(int microphoneId, string microphoneName, int speakerId, string speakerName)
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.SetPreferredDevicesById microphoneDeviceId = " + microphoneId + ", microphoneDevice = " + microphoneName + ", speakerDeviceId = " + speakerId + ", speakerDevice = " + speakerName);

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    if (!IsAudioDeviceExist())
                    {
                        throw new Exception(Constants.NoAudioDevicesExists);
                    }

                    // An id of 0 replaces the caller's name with the wrapper's name for device 0.
                    // For example, passing (0, "Old Mic", 3, "Desk Speaker") sends the wrapper's
                    // own name for device 0 together with "Desk Speaker" for id 3.
                    if(microphoneId == 0)
                    {
                        microphoneName = mPJSIPWrapper.GetDeviceName(microphoneId);
                    }
                    if(speakerId == 0)
                    {
                        speakerName = mPJSIPWrapper.GetDeviceName(speakerId);
                    }

                    result.IsSuccessful = mPJSIPWrapper.SetPreferredDevicesById(microphoneId, microphoneName, speakerId, speakerName);

                    // On rejection the previously stored ids and names are kept, so a later
                    // Connect reapplies the last accepted pair.
                    if (result.IsSuccessful)
                    {
                        MicrophoneId = microphoneId;
                        MicrophoneName = microphoneName;
                        SpeakerId = speakerId;
                        SpeakerName = speakerName;
                    }
                    else
                    {
                        mFileLog.WriteLine(DebugLevelType.Debug,"SIPService.SetPreferredDevicesById Setting Audio devices Ids to speaker '" + speakerName + "' and microphone '" + microphoneName + "' failed. ");
                    }
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.SetPreferredDevicesById Setting Audio devices Ids to speaker '" + speakerName + "' and microphone '" + microphoneName + "' failed. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }
        #endregion




        #region Initialize/Destruct
        /// <summary>
        /// Sets up the wrapper on the first call, and later calls return the untouched result until
        /// Destruct runs. The predictive-dialing flag is recorded before that check, so it updates
        /// even when initialization is skipped. An SRTP agent must have the named CA certificate in
        /// the machine root store, or the call fails with MissingCertificate before any wrapper is
        /// created.
        /// </summary>
        public CommandResult Initialize(bool isPredictiveDialing, int transport, int rtpStartPort, bool isSRTPAgent, string SRTPcaCertificateName)
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Initialize isPredictiveDialing=" + isPredictiveDialing + " transport=" + transport + " rtpStartPort=" + rtpStartPort + " isSRTPAgent=" + isSRTPAgent + " SRTPcaCertificateName=" + SRTPcaCertificateName);
                    IsInitiatePDSCall = isPredictiveDialing;

                    if (IsInitialized)
                    {
                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Initialize PJSIPWrapper is already initialized");
                        return result;
                    }

                    if (isSRTPAgent && !IsCACertificateInstalled(SRTPcaCertificateName))
                    {
                        result.IsSuccessful = false;
                        result.ErrorCode = ErrorCodeTypes.MissingCertificate;
                        result.ErrorDescription = "SIPService.Initialize CA certificate '" + SRTPcaCertificateName + "' is not installed.";
                        mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
                        return result;
                    }

                    // Event handlers are attached before the wrapper's Initialize runs, so any
                    // events raised during startup already reach this service.
                    mPJSIPWrapper = new PJSIPWrapper();
                    mPJSIPWrapper.OnIncomingCall += PJSIPWrapper_OnIncomingCall;
                    mPJSIPWrapper.OnSessionStateChange += PJSIPWrapper_OnSessionStateChange;
                    mPJSIPWrapper.OnPJSIPError += PJSIPWrapper_OnPJSIPError;
                    IsInitialized = mPJSIPWrapper.Initialize();
                    if (!IsInitialized)
                    {
                        throw new Exception("PJSIPWrapper failed to initialize.");
                    }

                    // The connector client is reused on later Initialize calls. Only the first
                    // successful run reads the URL setting and opens the hub connection.
                    if (rtfClient == null)
                    {
                        string connectorUrl = ConfigurationManager.AppSettings["SIPConnectorURL"];
                        // A missing setting, or one that still contains a percent sign, falls back
                        // to the built-in default base URL. The hub path is then appended to
                        // whichever URL is chosen.
                        if (connectorUrl == null || connectorUrl.Contains("%"))
                        {
                            connectorUrl = DefaultSIPConnectorUrl;
                        }
                        rtfClient = ConnectorClientFactory.GetInstance().GetConnectorClient(ConnectorClientType.SignalRClient);
                        rtfClient.Connect(connectorUrl + "/SIPEventHub", null);
                    }
                    // Both helpers are rebuilt on every initialization. This binds them to the
                    // current event client and to the new wrapper's starting microphone volume.
                    microphoneVisualization = new MicrophoneVisualization(rtfClient, mFileLog, mPJSIPWrapper.MicrophoneVolume);
                    ringtonePlayback = new RingtonePlayback(rtfClient, mFileLog);
                }
            }
            catch (Exception ex)
            {
                // Every failure after the certificate check, including the wrapper reporting
                // false, is reported as SipNotInitialized. IsInitialized then stays false, so a
                // later call to Initialize tries again.
                result.IsSuccessful = false;
                result.ErrorCode = ErrorCodeTypes.SipNotInitialized;
                result.ErrorDescription = "SIPService.Initialize Error while initializing SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        const string DefaultSIPConnectorUrl = "http://localhost:49073";

        /// <summary>
        /// Searches the local machine's trusted root store by subject name. It passes false for
        /// validOnly, so expired or otherwise invalid certificates still count as installed. A null
        /// or empty name always gives false, and the store is closed in the finally block on every
        /// path.
        /// </summary>
        bool IsCACertificateInstalled(string certificateName)
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                return !string.IsNullOrEmpty(certificateName) && store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, false).Count > 0;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Tears down in a fixed order. First it hangs up the active call while the wrapper is
        /// still alive, then it stops visualization and ringtone, and then it detaches the wrapper
        /// events so no callback reaches this service. Only after that are the flag cleared and the
        /// wrapper destroyed. Calling it when not initialized returns a failed result.
        /// </summary>
        public CommandResult Destruct()
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Destruct");

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    Disconnect();
                    microphoneVisualization.StopVisualization();
                    ringtonePlayback.StopPlayingRingtone();

                    // Handlers are removed before Destroy, because the event handlers dereference
                    // mPJSIPWrapper and rtfClient without checking IsInitialized.
                    mPJSIPWrapper.OnIncomingCall -= PJSIPWrapper_OnIncomingCall;
                    mPJSIPWrapper.OnSessionStateChange -= PJSIPWrapper_OnSessionStateChange;
                    mPJSIPWrapper.OnPJSIPError -= PJSIPWrapper_OnPJSIPError;
                    // Clearing the flag before Destroy and nulling the field afterwards makes
                    // later API calls stop at the IsInitialized guard instead of reaching a
                    // destroyed wrapper.
                    IsInitialized = false;
                    mPJSIPWrapper.Destroy();
                    mPJSIPWrapper = null;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Destruct done");
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.Destruct Error while finalizing SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }
        #endregion

            #region Connect/Disconnect
            /// <summary>
            /// Places an outgoing call to the given address for one agent. It first reapplies the
            /// stored device pair; that result is ignored, so a device failure does not stop the
            /// call. It then encodes the call details into the local SIP user name, hangs up any
            /// existing session, and dials through a fresh session.
            /// </summary>
            public CommandResult Connect(string vcsIp, string callId, string agentId, string personId, bool listenOnly)
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Connect callId=" + callId + " vcsIp=" + vcsIp + " agentId=" + agentId + " personId=" + personId + " listenOnly = " + listenOnly);

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    //Setting previously used microphone and speaker Ids.
                    //Check for the availability of audio device is performed inside SetPreferredDevicesById.
                    SetPreferredDevicesById(MicrophoneId, MicrophoneName, SpeakerId, SpeakerName);

                    // With personId "P1", callId "C9", agentId "A2" and listenOnly true, the user
                    // name becomes "personid=P1;callid=C9;agentid=A2;listenonly=1". With a null
                    // personId and listenOnly false, it is just "callid=C9;agentid=A2".
                    string personIdStr = (personId != null ? "personid=" + personId + ";" : "");
                    string listenOnlyStr = (listenOnly ? ";listenonly=1" : "");
                    string agentPersonStr = "callid=" + callId + ";agentid=" + agentId;
                    // The user name is set on the wrapper before the session is obtained and
                    // dialed, so the new call carries these values.
                    mPJSIPWrapper.LocalUserName = personIdStr + agentPersonStr + listenOnlyStr;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Connect call information string '" + mPJSIPWrapper.LocalUserName +"'");

                    if (mCurrentSession != null)
                    {
                        Disconnect();
                    }

                    mCurrentSession = mPJSIPWrapper.GetSession();

                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Connect Calling " + vcsIp);

                    // The success result is returned as soon as CallTo returns. How the call
                    // proceeds is reported later through session-state events.
                    mCurrentSession.CallTo(vcsIp, "");
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.Connect Error while connecting SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Hangs up the current session if there is one, clears it and resets the early-media flag.
        /// With no session it only logs. Before initialization it returns a failed result, and
        /// Connect and Answer ignore that result when they call it.
        /// </summary>
        public CommandResult Disconnect()
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Disconnect");

                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    if (mCurrentSession != null)
                    {

                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Disconnect calling currentSession.HangUp()");
                        mCurrentSession.HangUp();
                        mCurrentSession = null;
                        IsEarlyMediaEstablished = false;
                    }

                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.Disconnect done");

                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.Disconnect Error while disconnecting SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }
        #endregion

        #region Audio/Video Device

        /// <summary>
        /// Returns the wrapper's IPAddress value, or a failed result when SIP is not initialized.
        /// </summary>
        public ItemInfoResult<string> GetIPAddress()
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetIPAddress");
            ItemInfoResult<string> result = new ItemInfoResult<string>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    result.Info = mPJSIPWrapper.IPAddress;
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while getting IP address from SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }
                
        /// <summary>
        /// Enumerates microphones by position. Each index from 0 up to the reported count is mapped
        /// to a device id by the wrapper, and that id is used to look up the name. Zero devices
        /// gives an empty list. The successful path returns from inside the lock, so the final
        /// return is reached only after an exception.
        /// </summary>
        public ItemInfoResult<List<AudioDevice>> GetAudioInputDevices()
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioInputDevices called");
            ItemInfoResult<List<AudioDevice>> result = new ItemInfoResult<List<AudioDevice>>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioInputDevices(): SIP is not Initialized.");
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    int numberOfMicrophoneDevices = mPJSIPWrapper.GetNumberOfDevices(micKey);
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioInputDevices(): numberOfMicrophoneDevices = " + numberOfMicrophoneDevices);

                    List<AudioDevice> devices = new List<AudioDevice>();
                    for (int i = 0; i < numberOfMicrophoneDevices; i++)
                    {
                        int deviceId = mPJSIPWrapper.GetMicrophoneId(i);
                        string deviceName = mPJSIPWrapper.GetDeviceName(deviceId);

                        devices.Add(new AudioDevice(deviceId, deviceName));

                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioInputDevices() : Microphone Id = " + deviceId + ", Microphone Name = " + deviceName);
                    }

                    result.Info = devices;
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while getting audio input devices from SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Mirrors GetAudioInputDevices for speakers, counting with speakerKey and resolving each
        /// index through GetSpeakerId.
        /// </summary>
        public ItemInfoResult<List<AudioDevice>> GetAudioOutputDevices()
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioOutputDevices called");
            ItemInfoResult<List<AudioDevice>> result = new ItemInfoResult<List<AudioDevice>>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioOutputDevices(): SIP is not Initialized.");
                        throw new Exception(Constants.SipNotInitialized);
                    }

                    int numberOfSpeakerDevices = mPJSIPWrapper.GetNumberOfDevices(speakerKey);
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioOutputDevices(): numberOfSpeakerDevices = " + numberOfSpeakerDevices);

                    List<AudioDevice> devices = new List<AudioDevice>();
                    for (int i = 0; i < numberOfSpeakerDevices; i++)
                    {
                        int deviceId = mPJSIPWrapper.GetSpeakerId(i);
                        string deviceName = mPJSIPWrapper.GetDeviceName(deviceId);

                        devices.Add(new AudioDevice(deviceId, deviceName));

                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioOutputDevices() : Speaker Id = " + deviceId + ", Speaker Name = " + deviceName);
                    }

                    result.Info = devices;
                    return result;
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while getting audio output devices from SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Reads the wrapper's current microphone volume. The mute state is not taken into account
        /// here.
        /// </summary>
        public ItemInfoResult<int> GetMicrophoneVolume()
        {
            ItemInfoResult<int> result = new ItemInfoResult<int>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    result.Info = mPJSIPWrapper.MicrophoneVolume;
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.GetMicrophoneVolume Error while getting microphone volume from SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Reads the wrapper's current speaker volume. The mute state is not taken into account
        /// here.
        /// </summary>
        public ItemInfoResult<int> GetSpeakerVolume()
        {
            ItemInfoResult<int> result = new ItemInfoResult<int>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    result.Info = mPJSIPWrapper.SpeakerVolume;
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.GetSpeakerVolume Error while getting speaker volume from SIP. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Sets the microphone volume on the wrapper and updates the visualization level to match.
        /// While muted the level is forced to 0; for example, setting 70 while muted stores 70 in
        /// the wrapper but gives the visualization 0.
        /// </summary>
        public CommandResult SetMicrophoneVolume(int volumeUnit)
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    mPJSIPWrapper.MicrophoneVolume = volumeUnit;
                    microphoneVisualization.SetMicrophoneRatio(mPJSIPWrapper.MicrophoneMuted ? 0 : volumeUnit);
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.SetMicrophoneVolume Error while setting microphone volume. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Sets the speaker volume on the wrapper, then passes the ringtone player the volume the
        /// wrapper now reports. If the wrapper adjusts the value, the ringtone follows the wrapper.
        /// While muted the ringtone gets 0.
        /// </summary>
        public CommandResult SetSpeakerVolume(int volumeUnit)
        {
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    mPJSIPWrapper.SpeakerVolume = volumeUnit;
                    ringtonePlayback.SetSpeakerVolume(mPJSIPWrapper.SpeakerMuted ? 0 : mPJSIPWrapper.SpeakerVolume);
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.SetSpeakerVolume Error while setting speaker volume. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Updates the wrapper's mute flag first, so the visualization level computed next reflects
        /// the new state. Unmuting restores the wrapper's current volume, and muting sends 0.
        /// </summary>
        public CommandResult MuteMicrophone(bool isMuted)
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.MuteMicrophone " + isMuted);
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    mPJSIPWrapper.MicrophoneMuted = isMuted;
                    microphoneVisualization.SetMicrophoneRatio(mPJSIPWrapper.MicrophoneMuted ? 0 : mPJSIPWrapper.MicrophoneVolume);
                    microphoneVisualization.IsMicrophoneMuted = isMuted;
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.MuteMicrophone Error while setting microphone mute. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Same sequence as MuteMicrophone but for the speaker. The ringtone player gets 0 when
        /// muted and the wrapper's speaker volume when unmuted.
        /// </summary>
        public CommandResult MuteSpeaker(bool isMuted)
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.MuteSpeaker " + isMuted);
            CommandResult result = new CommandResult();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    mPJSIPWrapper.SpeakerMuted = isMuted;
                    ringtonePlayback.SetSpeakerVolume(mPJSIPWrapper.SpeakerMuted ? 0 : mPJSIPWrapper.SpeakerVolume);
                    ringtonePlayback.IsSpeakerMuted = isMuted;
                }
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.MuteSpeaker Error while setting speaker mute. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Takes a snapshot of both mute flags and both volumes from the wrapper in one locked
        /// section, so the four values come from the same moment.
        /// </summary>
        public ItemInfoResult<AudioDevicesConfig> GetAudioDevicesConfig()
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig called");
            ItemInfoResult<AudioDevicesConfig> result = new ItemInfoResult<AudioDevicesConfig>();
            try
            {
                lock (mPJSIPLock)
                {
                    if (!IsInitialized)
                    {
                        mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig(): SIP is not Initialized.");
                        throw new Exception(Constants.SipNotInitialized);
                    }
                    AudioDevicesConfig config = new AudioDevicesConfig();
                    config.IsMicMuted = mPJSIPWrapper.MicrophoneMuted;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig MicrophoneMuted " + mPJSIPWrapper.MicrophoneMuted);
                    config.IsSpeakerMuted = mPJSIPWrapper.SpeakerMuted;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig SpeakerMuted " + mPJSIPWrapper.SpeakerMuted);

                    config.MicVolume = mPJSIPWrapper.MicrophoneVolume;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig MicrophoneVolume " + mPJSIPWrapper.MicrophoneVolume);
                    config.SpeakerVolume = mPJSIPWrapper.SpeakerVolume;
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.GetAudioDevicesConfig SpeakerVolume " + mPJSIPWrapper.SpeakerVolume);

                    result.Info = config;
                }

            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "SIPService.GetAudioDevicesConfig Error while getting audio devices config. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// IsAudioDeviceExist handles its own exceptions and returns false, so this reports false
        /// with no ErrorDescription even when SIP is not initialized. The catch here is reached
        /// only if logging itself throws.
        /// </summary>
        public CommandResult AudioDeviceExist()
        {
            CommandResult result = new CommandResult();
            try
            {
                mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.AudioDeviceExist Checking if audio devices exist");
                result.IsSuccessful = IsAudioDeviceExist();
                mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.AudioDeviceExist audio devices exist ? " + result.IsSuccessful);
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Failed in checking if audio devices exist. Error : " + ex.Message;
                mFileLog.WriteLine(result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Runs without the lock or an initialization check. Before the first Initialize, or after
        /// Destruct has nulled the wrapper, the null reference is caught and returned as a failed
        /// result. The starting level is 0 when the microphone is muted.
        /// </summary>
        public CommandResult StartMicrophoneVisualization(int microphoneId, string microphoneName)
        {
            CommandResult result = new CommandResult();
            try
            {
                microphoneVisualization.StartVisualization(microphoneId, microphoneName, mPJSIPWrapper.MicrophoneMuted ? 0 : mPJSIPWrapper.MicrophoneVolume);
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while starting microphone visualization. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Also lock-free. It works after Destruct because the visualization object is kept; before
        /// the first Initialize it fails through the catch.
        /// </summary>
        public CommandResult StopMicrophoneVisualization()
        {
            CommandResult result = new CommandResult();
            try
            {
                microphoneVisualization.StopVisualization();
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while stopping microphone visualization. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Starts the ringtone on the given output device at 0 when the speaker is muted, or at the
        /// wrapper's speaker volume otherwise. Like the visualization calls, it needs an existing
        /// wrapper and helper.
        /// </summary>
        public CommandResult StartPlayingRingtone(int outputDeviceId, string outputDeviceName)
        {
            CommandResult result = new CommandResult();
            try
            {
                ringtonePlayback.StartPlayingRingtone(mPJSIPWrapper.SpeakerMuted ? 0 : mPJSIPWrapper.SpeakerVolume, outputDeviceId, outputDeviceName);
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while playing ringtone. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Needs only the ringtone helper, so it still works after Destruct.
        /// </summary>
        public CommandResult StopPlayingRingtone()
        {
            CommandResult result = new CommandResult();
            try
            {
                ringtonePlayback.StopPlayingRingtone();
            }
            catch (Exception ex)
            {
                result.IsSuccessful = false;
                result.ErrorDescription = "Error while stopping ringtone. " + ex.Message;
                mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
            }
            return result;
        }

        /// <summary>
        /// Adds the cross-origin headers to every response, including non-POST requests such as
        /// preflight, which return the default result. Only a POST writes the posted bytes to
        /// ring.wav, resolved against the process's current directory and replacing any earlier
        /// file. The header calls sit outside the try block.
        /// </summary>
        public CommandResult SetSipRingtone(Byte[] ringtoneBlob)
        {
            CommandResult result = new CommandResult();
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Request-Method", "POST,GET,PUT,DELETE,OPTIONS");
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Headers", "X-Requested-With,Content-Type");
            if (WebOperationContext.Current.IncomingRequest.Method == "POST")
            {

                try
                {
                    File.WriteAllBytes("ring.wav", ringtoneBlob);
                }
                catch (Exception ex)
                {
                    result.IsSuccessful = false;
                    result.ErrorDescription = "Error while setting ringtone. " + ex.Message;
                    mFileLog.WriteLine(DebugLevelType.Error, result.ErrorDescription);
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Forwards the added device's id as a generic device-changed event. Before the connector
        /// client exists, nothing is published.
        /// </summary>
        private void AudioDeviceChangeNotifier_DeviceAdded(string deviceId)
        {
            mFileLog.WriteLine(DebugLevelType.Trace, "SIPService.AudioDeviceChangeNotifier_DeviceAdded - deviceId: " + deviceId);
            rtfClient?.Publish(EventConsts.AUDIO_DEVICE_CHANGED, deviceId);
        }

        /// <summary>
        /// Only logs changes for the Communications role. It publishes nothing and does not change
        /// the selected devices.
        /// </summary>
        private void AudioDeviceChangeNotifier_DefaultDeviceChanged(DataFlow dataFlow, Role deviceRole, string defaultDeviceId)
        {
            if (deviceRole == Role.Communications)
            {
                mFileLog.WriteLine(DebugLevelType.Trace, $"SIPService.AudioDeviceChangeNotifier_DefaultDeviceChanged - dataFlow: {dataFlow}, deviceRole: {deviceRole}, defaultDeviceId: {defaultDeviceId}");
            }
        }

        /// <summary>
        /// Publishes the same device-changed event as an addition does, so clients cannot tell an
        /// addition from a removal by the event name.
        /// </summary>
        private void AudioDeviceChangeNotifier_DeviceRemoved(string deviceId)
        {
            mFileLog.WriteLine(DebugLevelType.Trace, "SIPService.AudioDeviceChangeNotifier_DeviceRemoved - deviceId: " + deviceId);
            rtfClient?.Publish(EventConsts.AUDIO_DEVICE_CHANGED, deviceId);
        }

        /// <summary>
        /// Publishes the generic device-changed event for every state change, alongside the more
        /// specific input and output handlers.
        /// </summary>
        private void AudioDeviceChangeNotifier_DeviceStateChanged(string deviceId, DeviceState newState)
        {
            mFileLog.WriteLine(DebugLevelType.Trace, $"SIPService.AudioDeviceChangeNotifier_DeviceStateChanged - deviceId: {deviceId}, newState: {newState}");
            rtfClient?.Publish(EventConsts.AUDIO_DEVICE_CHANGED, deviceId);
        }
        
        /// <summary>
        /// Raises availability events only for the selected microphone. The match is a
        /// case-insensitive prefix test of the OS device name against the stored name, so a stored
        /// "Headset" matches "Headset Microphone". Active publishes available; Disabled, NotPresent
        /// or Unplugged publish unavailable; other states publish nothing. Nothing fires while no
        /// microphone has been accepted yet.
        /// </summary>
        private void AudioDeviceChangeNotifier_InputDeviceStateChanged(string deviceId, string deviceName, DeviceState newState)
        {
            mFileLog.WriteLine(DebugLevelType.Debug, $"SIPService.InputDeviceStateChanged - deviceId: {deviceId}, deviceName: {deviceName}, newState: {newState}");

            if ((MicrophoneName != null) && deviceName.StartsWith(MicrophoneName, StringComparison.OrdinalIgnoreCase))
            {
                if (newState == DeviceState.Active)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.InputDeviceStateChanged: Sending SelectedMicrophoneAvailable event");
                    rtfClient?.Publish(EventConsts.SELECTED_MICROPHONE_AVAILABLE, deviceName);
                    return;
                }
                if (newState == DeviceState.Disabled || newState == DeviceState.NotPresent || newState == DeviceState.Unplugged)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.InputDeviceStateChanged: Sending SelectedMicrophoneUnavailable event");
                    rtfClient?.Publish(EventConsts.SELECTED_MICROPHONE_UNAVAILABLE, deviceName);
                }
            }
        }

        /// <summary>
        /// Applies the same prefix-match rules as the input handler, but to the selected speaker
        /// and the speaker availability events.
        /// </summary>
        private void AudioDeviceChangeNotifier_OutputDeviceStateChanged(string deviceId, string deviceName, DeviceState newState)
        {
            mFileLog.WriteLine(DebugLevelType.Trace, $"SIPService.OutputDeviceStateChanged: deviceId: {deviceId}, deviceName: {deviceName}, newState: {newState}");

            if ((SpeakerName != null) && deviceName.StartsWith(SpeakerName, StringComparison.OrdinalIgnoreCase))
            {
                if (newState == DeviceState.Active)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.OutputDeviceStateChanged: Sending SelectedSpeakerAvailable  event");
                    rtfClient?.Publish(EventConsts.SELECTED_SPEAKER_AVAILABLE, deviceName);
                    return;
                }
                if (newState == DeviceState.Disabled || newState == DeviceState.NotPresent || newState == DeviceState.Unplugged)
                {
                    mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.OutputDeviceStateChanged: Sending SelectedSpeakerUnavailable event");
                    rtfClient?.Publish(EventConsts.SELECTED_SPEAKER_UNAVAILABLE, deviceName);
                }
            }
        }

        /// <summary>
        /// Runs on the wrapper's callback without the service lock. Certificate validation failures
        /// become an SRTP certificate event with fixed text, and every other code is published as
        /// an int. Nothing is published while the client is disconnected.
        /// </summary>
        private void PJSIPWrapper_OnPJSIPError(uint errorCode)
        {
            
            mFileLog.WriteLine(DebugLevelType.Error, "SIPService.OnPJSIPError: Error in PJSIPWrapper: " + errorCode);
            if (rtfClient.IsConnected)
            {
               if(errorCode == (uint)PJSIPWrapper_ErrorCodes.TLSCertificateValidationFailed)
                {
                    rtfClient.Publish(EventConsts.SRTP_CERTIFICATE_ERROR, "Certificate is not valid");
                }
                else {
                    rtfClient.Publish(EventConsts.PJSIP_ERROR, (int)errorCode);
                }
               
            }
        }

        /// <summary>
        /// Runs on the wrapper's callback without the service lock. When the state equals the
        /// connecting constant, it sends a DTMF flash on that session. Each change is then
        /// published with the current early-media flag, so clients can tell an auto-answered call
        /// from one started by Connect.
        /// </summary>
        private void PJSIPWrapper_OnSessionStateChange(uint session, uint State, uint StatusCode)
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.OnSessionStateChange Session State=" + State + " StatusCode=" + StatusCode);

            const uint SIP_INV_STATE_CONNECTING = 4;
            if (State == SIP_INV_STATE_CONNECTING)
            {
                mPJSIPWrapper.SendDTMFFlash((int)session);
                mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.OnSessionStateChange : sipWrapper.SendDTMFFlash() function is called");
            }

            if (rtfClient.IsConnected)
            {
                SessionStateChangeEventArgs e = new SessionStateChangeEventArgs();
                e.IsEarlyMediaEstablished = IsEarlyMediaEstablished;
                e.State = State;
                rtfClient.Publish(EventConsts.SESSION_STATE_CHANGE, e);
            }

            
        }

        /// <summary>
        /// Auto-answers every incoming session through Answer, which hangs up any current call
        /// first and sets the early-media flag. The incoming-call event is published afterwards,
        /// and only when the connector client is connected.
        /// </summary>
        private void PJSIPWrapper_OnIncomingCall(PJSIPSession session)
        {
            mFileLog.WriteLine(DebugLevelType.Debug, "SIPService.PJSIPWrapper_OnIncomingCall: SIP got incoming call. Probably VCS initiated early media for PD call. Establish media immediately.");
            Answer(session);
            if (rtfClient.IsConnected)
            {
                rtfClient.Publish(EventConsts.INCOMING_CALL, "Sip recieved incoming Call");
            }

        }
        #endregion
    }

}
