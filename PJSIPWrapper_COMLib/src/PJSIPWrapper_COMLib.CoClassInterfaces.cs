using System.Runtime.InteropServices;

namespace PJSIPWrapper_COMLib
{
	/// <summary>
	/// The coclass interface: "new PJSIPWrapper()" creates its CoClass.
	/// </summary>
	[ComImport]
	[Guid("A10D2316-E8BA-4FE9-8CAF-E4689DAA3014")]
	[CoClass(typeof(PJSIPWrapperClass))]
	public interface PJSIPWrapper : IPJSIPWrapper, _IPJSIPWrapperEvents_Event
	{
	}

	[ComImport]
	[Guid("9F4F4A72-291C-4240-B8CA-86418FB1CB95")]
	[CoClass(typeof(PJSIPSessionClass))]
	public interface PJSIPSession : IPJSIPSession, _IPJSIPSessionEvents_Event
	{
	}

	/// <summary>
	/// The managed side of the wrapper's source interface; the provider advises a sink per handler.
	/// </summary>
	[ComEventInterface(typeof(_IPJSIPWrapperEvents), typeof(_IPJSIPWrapperEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IPJSIPWrapperEvents_Event
	{
		event _IPJSIPWrapperEvents_OnIncomingCallEventHandler OnIncomingCall;
		event _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler OnSessionStateChange;
		event _IPJSIPWrapperEvents_OnIntensityChangeEventHandler OnIntensityChange;
		event _IPJSIPWrapperEvents_OnDeviceChangeEventHandler OnDeviceChange;
		event _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler OnNetworkQualityChange;
		event _IPJSIPWrapperEvents_OnVolumeChangeEventHandler OnVolumeChange;
		event _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler OnPJSIPError;
	}

	[ComEventInterface(typeof(_IPJSIPSessionEvents), typeof(_IPJSIPSessionEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IPJSIPSessionEvents_Event
	{
		event _IPJSIPSessionEvents_OnSessionStateChangeEventHandler OnSessionStateChange;
	}

	internal sealed partial class _IPJSIPWrapperEvents_EventProvider
	{
		/// <summary>
		/// Called by Dispose: unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IPJSIPWrapperEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}

	internal sealed partial class _IPJSIPSessionEvents_EventProvider
	{
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_IPJSIPSessionEvents_SinkHelper sink in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
