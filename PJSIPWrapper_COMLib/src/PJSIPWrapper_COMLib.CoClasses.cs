using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PJSIPWrapper_COMLib
{
#if !PJSIP_STANDIN
// The two coclasses; a build with PJSIP_STANDIN (stubs/PJSIP) takes its managed stand-ins instead.
	/// <summary>
	/// The runtime supplies every method body of this ComImport class from the registered COM
	/// object, so the Guid must match its class id. The ComSourceInterfaces string is a list of
	/// event interfaces ending in two null characters, which lets handlers be attached through
	/// _IPJSIPSessionEvents_Event.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("PJSIPWrapper_COMLib._IPJSIPSessionEvents\0\0")]
	[Guid("D7A92FFE-A8F5-43D4-98D7-E022DFD4BF2E")]
	public class PJSIPSessionClass : IPJSIPSession, PJSIPSession, _IPJSIPSessionEvents_Event
	{
		/// <summary>
		/// Calls go through IDispatch by these DispIds, so each id must match the type library.
		/// Renumbering or swapping them would run a different native method.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern bool Answer();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern bool Reject();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern bool HangUp();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern bool Hold();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern bool UnHold();

		/// <summary>
		/// Both strings are marshalled as BSTRs, so the native side receives length-prefixed COM
		/// strings rather than char pointers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern bool CallTo([MarshalAs(UnmanagedType.BStr)] string Address, [MarshalAs(UnmanagedType.BStr)] string Name);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void Initialize([In] int pVal);

		public virtual extern event _IPJSIPSessionEvents_OnSessionStateChangeEventHandler OnSessionStateChange;
	}

	[ComImport]
	[Guid("8D27F463-8D2D-4B16-8B6D-CC26B53776A4")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("PJSIPWrapper_COMLib._IPJSIPWrapperEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class PJSIPWrapperClass : IPJSIPWrapper, PJSIPWrapper, _IPJSIPWrapperEvents_Event
	{
		[DispId(10)]
		public virtual extern string IPAddress { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

		[DispId(11)]
		public virtual extern string LocalUserName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

		[DispId(12)]
		public virtual extern int MicrophoneVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[DispId(13)]
		public virtual extern int SpeakerVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[DispId(14)]
		public virtual extern bool MicrophoneMuted { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[DispId(15)]
		public virtual extern bool SpeakerMuted { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern bool Initialize();

		/// <summary>
		/// The result comes back as a COM interface pointer wrapped in a runtime callable wrapper,
		/// not as a PJSIPSessionClass instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern PJSIPSession GetSession();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern void SendDTMFFlash([In] int callId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern int GetNumberOfDevices([In] int newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern int GetMicrophoneId([In] int microphoneNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern int GetSpeakerId([In] int speakerNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetDeviceName([In] int deviceId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern void __IncomingCallEvent([In] int pVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(24)]
		public virtual extern void __CallStateChangeEvent([In] int callId, int StatusCode, int resultCode);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		public virtual extern void SetLogVerbosity([In] int pVal);

		/// <summary>
		/// Each device is passed both by id and by name as separate arguments, and both strings are
		/// marshalled as BSTRs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		public virtual extern bool SetPreferredDevicesById([In] int microphoneId, [In][MarshalAs(UnmanagedType.BStr)] string microphoneName, [In] int speakerId, [In][MarshalAs(UnmanagedType.BStr)] string speakerName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		public virtual extern void Destroy();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(33)]
		public virtual extern void __PJSIPErrorEvent([In] int ErrorCode);

		public virtual extern event _IPJSIPWrapperEvents_OnIncomingCallEventHandler OnIncomingCall;
		public virtual extern event _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler OnSessionStateChange;
		public virtual extern event _IPJSIPWrapperEvents_OnIntensityChangeEventHandler OnIntensityChange;
		public virtual extern event _IPJSIPWrapperEvents_OnDeviceChangeEventHandler OnDeviceChange;
		public virtual extern event _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler OnNetworkQualityChange;
		public virtual extern event _IPJSIPWrapperEvents_OnVolumeChangeEventHandler OnVolumeChange;
		public virtual extern event _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler OnPJSIPError;
	}
#endif

	/// <summary>
	/// The native object raises these events by DispId on an IDispatch sink. A handler whose DispId
	/// or parameter list differs from the type library is not called correctly.
	/// </summary>
	[ComImport]
	[Guid("7313421D-1846-4668-9066-FCBA86F57D11")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IPJSIPSessionEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnSessionStateChange([MarshalAs(UnmanagedType.Interface)] PJSIPSession session);
	}

	/// <summary>
	/// These delegates are hidden from COM because they only serve the managed add and remove side
	/// of the event interface. The COM object never sees them.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IPJSIPSessionEvents_OnSessionStateChangeEventHandler([MarshalAs(UnmanagedType.Interface)] PJSIPSession session);

	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("08E50D94-AA34-43F2-A64D-9CDD68FF9A52")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IPJSIPWrapperEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnIncomingCall([MarshalAs(UnmanagedType.Interface)] PJSIPSession session);

		/// <summary>
		/// Parameters here are unsigned, so managed handlers must take uint values even where the
		/// class methods use int for similar values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void OnSessionStateChange(uint session, uint State, uint StatusCode);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void OnIntensityChange(uint Direction, uint Level, uint Max, uint Min);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void OnDeviceChange();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void OnNetworkQualityChange();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void OnVolumeChange();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void OnPJSIPError(uint ErrorCode);
	}

	/// <summary>
	/// Each delegate signature must match its event method in _IPJSIPWrapperEvents exactly, or
	/// attaching the handler fails.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnDeviceChangeEventHandler();

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnIncomingCallEventHandler([MarshalAs(UnmanagedType.Interface)] PJSIPSession session);

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnIntensityChangeEventHandler(uint Direction, uint Level, uint Max, uint Min);

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler();

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler(uint ErrorCode);

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler(uint session, uint State, uint StatusCode);

	[ComVisible(false)]
	public delegate void _IPJSIPWrapperEvents_OnVolumeChangeEventHandler();
}
