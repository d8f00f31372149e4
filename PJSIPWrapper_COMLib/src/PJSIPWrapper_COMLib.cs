/*
 * Declares managed views of two COM interfaces and two classes that receive COM event calls. The
 * first interface covers a wrapper object's settings (address, user name, volumes, mute flags),
 * audio device lookups and lifecycle calls. The second covers actions on a single call session.
 * Neither interface has a managed body: the runtime forwards each call to the underlying COM
 * object by dispatch id, marshaling strings as BSTRs. Each sink class keeps one public delegate
 * field per event and passes every incoming event call unchanged to the matching delegate, or
 * drops it when none is set.
 */
namespace PJSIPWrapper_COMLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Only the getter is declared for IPAddress, so callers can read it but cannot assign it
    /// through this interface.
    /// </summary>
    [ComImport, Guid("A10D2316-E8BA-4FE9-8CAF-E4689DAA3014"), TypeLibType((short) 0x10c0)]
    public interface IPJSIPWrapper
    {
        /// <summary>
        /// The runtime routes each call by its DispId, so the numbers must match the type library
        /// exactly, gaps included.
        /// </summary>
        [DispId(10)]
        string IPAddress { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// LocalUserName is marshaled as a BSTR in both directions; the setter's In attribute means
        /// the string is copied only from caller to callee.
        /// </summary>
        [DispId(11)]
        string LocalUserName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(12)]
        int MicrophoneVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(13)]
        int SpeakerVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(14)]
        bool MicrophoneMuted { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(15)]
        bool SpeakerMuted { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// Initialize reports success as a bool, so callers get no exception when setup fails and
        /// should check the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        bool Initialize();
        /// <summary>
        /// GetSession returns its object as a COM interface pointer, so the caller receives a
        /// runtime-callable reference rather than a managed instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PJSIPSession GetSession();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        void SendDTMFFlash([In] int callId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        int GetNumberOfDevices([In] int newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        int GetMicrophoneId([In] int microphoneNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        int GetSpeakerId([In] int speakerNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceName([In] int deviceId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        void __IncomingCallEvent([In] int pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        void __CallStateChangeEvent([In] int callId, int StatusCode, int resultCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void SetLogVerbosity([In] int pVal);
        /// <summary>
        /// Microphone and speaker are each passed as an id together with a name, in the order
        /// microphone id, microphone name, speaker id, speaker name; swapping any of them changes
        /// which device each value selects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        bool SetPreferredDevicesById([In] int microphoneId, [In, MarshalAs(UnmanagedType.BStr)] string microphoneName, [In] int speakerId, [In, MarshalAs(UnmanagedType.BStr)] string speakerName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        void __PJSIPErrorEvent([In] int ErrorCode);
    }

    /// <summary>
    /// The session interface uses dispatch ids 1 to 7, separate from the wrapper's ids, because ids
    /// are resolved per interface.
    /// </summary>
    [ComImport, Guid("9F4F4A72-291C-4240-B8CA-86418FB1CB95"), TypeLibType((short) 0x10c0)]
    public interface IPJSIPSession
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        bool Answer();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        bool Reject();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        bool HangUp();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        bool Hold();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        bool UnHold();
        /// <summary>
        /// CallTo takes the target address first and the display name second, both as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        bool CallTo([MarshalAs(UnmanagedType.BStr)] string Address, [MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void Initialize([In] int pVal);
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented event interface and no generated
    /// class interface; FHidden keeps the type out of type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPJSIPSessionEvents_SinkHelper : _IPJSIPSessionEvents
    {
        /// <summary>
        /// This field is public so that code outside the class can attach a handler; while it is
        /// null, every session state change is dropped.
        /// </summary>
        public _IPJSIPSessionEvents_OnSessionStateChangeEventHandler m_OnSessionStateChangeDelegate;
        /// <summary>
        /// This class only sets the cookie to zero; any other value must be assigned by code
        /// outside the class.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The internal constructor means only code in this assembly can create a sink.
        /// </summary>
        internal _IPJSIPSessionEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnSessionStateChangeDelegate = null;
        }

        /// <summary>
        /// The session passed in by the COM side is handed to the delegate unchanged.
        /// </summary>
        public void OnSessionStateChange(PJSIPSession session)
        {
            if (this.m_OnSessionStateChangeDelegate != null)
            {
                this.m_OnSessionStateChangeDelegate(session);
            }
        }
    }

    /// <summary>
    /// Same pattern as the session sink, but with one delegate per wrapper event, each of which may
    /// be set or left null on its own.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPJSIPWrapperEvents_SinkHelper : _IPJSIPWrapperEvents
    {
        public _IPJSIPWrapperEvents_OnDeviceChangeEventHandler m_OnDeviceChangeDelegate;
        public _IPJSIPWrapperEvents_OnIncomingCallEventHandler m_OnIncomingCallDelegate;
        public _IPJSIPWrapperEvents_OnIntensityChangeEventHandler m_OnIntensityChangeDelegate;
        public _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler m_OnNetworkQualityChangeDelegate;
        public _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler m_OnPJSIPErrorDelegate;
        public _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler m_OnSessionStateChangeDelegate;
        public _IPJSIPWrapperEvents_OnVolumeChangeEventHandler m_OnVolumeChangeDelegate;
        /// <summary>
        /// The constructor zeroes this cookie and nothing in this class reads or changes it
        /// afterwards.
        /// </summary>
        public int m_dwCookie;

        internal _IPJSIPWrapperEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnIncomingCallDelegate = null;
            this.m_OnSessionStateChangeDelegate = null;
            this.m_OnIntensityChangeDelegate = null;
            this.m_OnDeviceChangeDelegate = null;
            this.m_OnNetworkQualityChangeDelegate = null;
            this.m_OnVolumeChangeDelegate = null;
            this.m_OnPJSIPErrorDelegate = null;
        }

        public void OnDeviceChange()
        {
            if (this.m_OnDeviceChangeDelegate != null)
            {
                this.m_OnDeviceChangeDelegate();
            }
        }

        public void OnIncomingCall(PJSIPSession session)
        {
            if (this.m_OnIncomingCallDelegate != null)
            {
                this.m_OnIncomingCallDelegate(session);
            }
        }

        /// <summary>
        /// The four values reach the delegate in the same order they arrive (direction, level, max,
        /// min), so a handler can compare level against the max and min it is given.
        /// </summary>
        public void OnIntensityChange(uint direction, uint level, uint max, uint min)
        {
            if (this.m_OnIntensityChangeDelegate != null)
            {
                this.m_OnIntensityChangeDelegate(direction, level, max, min);
            }
        }

        public void OnNetworkQualityChange()
        {
            if (this.m_OnNetworkQualityChangeDelegate != null)
            {
                this.m_OnNetworkQualityChangeDelegate();
            }
        }

        /// <summary>
        /// The error code is forwarded as an unsigned value, whereas the interface's
        /// __PJSIPErrorEvent takes a signed int.
        /// </summary>
        public void OnPJSIPError(uint errorCode)
        {
            if (this.m_OnPJSIPErrorDelegate != null)
            {
                this.m_OnPJSIPErrorDelegate(errorCode);
            }
        }

        /// <summary>
        /// The call id, status code and result code are forwarded as they arrive; if no delegate is
        /// set, the event is silently ignored.
        /// </summary>
        public void OnSessionStateChange(uint callId, uint statusCode, uint resultCode)
        {
            if (this.m_OnSessionStateChangeDelegate != null)
            {
                this.m_OnSessionStateChangeDelegate(callId, statusCode, resultCode);
            }
        }

        public void OnVolumeChange()
        {
            if (this.m_OnVolumeChangeDelegate != null)
            {
                this.m_OnVolumeChangeDelegate();
            }
        }
    }
}
