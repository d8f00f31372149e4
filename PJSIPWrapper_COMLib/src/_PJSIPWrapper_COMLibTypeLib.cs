/*
 * Bridges .NET event subscriptions to COM connection points on a container object, using two
 * independent providers. Each provider holds the container only through a weak reference. On the
 * first handler added, it looks up one connection point by identifier and starts a list of sink
 * helpers. Every added handler gets its own sink, registered with Advise; the returned cookie and
 * the delegate are stored on that sink. Removing a handler finds the first sink whose delegate for
 * that event is equal, calls Unadvise with its cookie, and on the last removal releases the
 * connection point so the next add runs Init again.
 */
namespace PJSIPWrapper_COMLib {
    using System.Runtime.InteropServices;
    using System;
    
 internal sealed partial class _IPJSIPWrapperEvents_EventProvider : _IPJSIPWrapperEvents_Event, System.IDisposable {
  
  /// <summary>
  /// Init is reached only from an add accessor, under the lock, while m_ConnectionPoint is null. It
  /// reads the container through the weak reference, so the container must still be alive. If it
  /// has been collected, Target is null and the FindConnectionPoint call throws before either field
  /// changes.
  /// </summary>
  private void Init() {
    // Query for IConnectionPoint
    System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null; 

    // FindConnectionPoint matches the identifier built from these bytes to choose the connection
    // point. The session provider below builds a different array, so the two providers attach to
    // different connection points.
    System.Guid CLSID_IConnectionPoint = new System.Guid( 
      new byte[] 
      {148, 13, 229, 8, 52, 170, 242, 67, 166, 77, 156, 221, 104, 255, 154, 82});
    ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint
(ref CLSID_IConnectionPoint, out pConnectionPoint);

    // Assigned only after the lookup returns, so a throwing lookup leaves m_ConnectionPoint null
    // and the next add tries Init again.
    m_ConnectionPoint = pConnectionPoint;
    
    // Create the sink helper.
    m_aEventSinkHelpers = new System.Collections.ArrayList();
  }

  /// <summary>
  /// Each of the seven events in this class follows one add/remove pattern; they differ only in
  /// which delegate field of the sink helper is set and compared.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnIncomingCallEventHandler OnIncomingCall  {
    add {
      // The lock keeps the null check, Init, Advise and the list update together, so two
      // concurrent adds cannot both see a null connection point and run Init twice.
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        // Each add registers a separate connection. Adding the same handler twice creates two
        // sinks with two cookies, and each one needs its own remove.
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        // The cookie is the handle Unadvise takes later, so it is kept on the sink that the remove
        // path will find.
        EventSink.m_dwCookie = nCookie;
        // A null handler still gets a sink and a connection, but remove skips sinks whose delegate
        // is null, so such a sink stays advised.
        EventSink.m_OnIncomingCallDelegate = value;
        // The sink enters the list only after Advise returns; if Advise throws, the list is
        // unchanged.
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        // Null here means no handler was ever added, or the last one was already removed; the
        // remove then does nothing.
        if(m_aEventSinkHelpers == null)
          return;
        
        // cnt is taken before removal, so cnt == 1 below means the list held only this sink and is
        // now empty.
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          // A sink created for another event has this field null and is skipped. Delegate Equals
          // compares target and method, so a fresh delegate for the same method on the same object
          // still matches.
          if (EventSink.m_OnIncomingCallDelegate != null &&  EventSink.m_OnIncomingCallDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              // Example: adding A then B gives two sinks. Removing A sees cnt 2 and keeps the
              // connection point. Removing B sees cnt 1, releases the connection point and nulls
              // both fields, so a later add calls Init again.
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            // Only the first match is removed. If h was added twice, one remove drops the sink at
            // the lower index and leaves the other advised.
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same pattern, keyed on the sink's session-state delegate field. Sinks for other events share
  /// the same list and connection point.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler OnSessionStateChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnSessionStateChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          if (EventSink.m_OnSessionStateChangeDelegate != null &&  EventSink.m_OnSessionStateChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            // The last-sink test counts sinks of every event in this provider. Removing a
            // session-state handler while an incoming-call handler remains keeps the connection
            // point open.
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same add/remove pattern, keyed on the intensity delegate field.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnIntensityChangeEventHandler OnIntensityChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnIntensityChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          if (EventSink.m_OnIntensityChangeDelegate != null &&  EventSink.m_OnIntensityChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same add/remove pattern, keyed on the device delegate field.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnDeviceChangeEventHandler OnDeviceChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnDeviceChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          if (EventSink.m_OnDeviceChangeDelegate != null &&  EventSink.m_OnDeviceChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same add/remove pattern, keyed on the network-quality delegate field.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler OnNetworkQualityChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnNetworkQualityChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          if (EventSink.m_OnNetworkQualityChangeDelegate != null &&  EventSink.m_OnNetworkQualityChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same add/remove pattern, keyed on the volume delegate field.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnVolumeChangeEventHandler OnVolumeChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnVolumeChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          if (EventSink.m_OnVolumeChangeDelegate != null &&  EventSink.m_OnVolumeChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Same add/remove pattern, keyed on the error delegate field.
  /// </summary>
  public event _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler OnPJSIPError  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPWrapperEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPWrapperEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnPJSIPErrorDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPWrapperEvents_SinkHelper EventSink = (_IPJSIPWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
          // A handler removed from a different event than it was added to finds no sink with this
          // field set, so the loop ends without changing anything.
          if (EventSink.m_OnPJSIPErrorDelegate != null &&  EventSink.m_OnPJSIPErrorDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  } 
 
  /// <summary>
  /// Weak, so this provider does not keep the container alive; Init relies on it still being
  /// reachable.
  /// </summary>
  private System.WeakReference m_wkConnectionPointContainer = null;
  /// <summary>
  /// One entry per added handler across all events; null both before the first add and after the
  /// last remove.
  /// </summary>
  private System.Collections.ArrayList m_aEventSinkHelpers = null;
  /// <summary>
  /// Non-null exactly while at least one sink is advised, apart from an Init whose list creation
  /// has not yet run.
  /// </summary>
  private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

  public _IPJSIPWrapperEvents_EventProvider(object ConnectionPointContainerObject) {
    // The cast throws InvalidCastException at construction if the object does not implement
    // IConnectionPointContainer, instead of failing later in Init.
    m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainerObject);
  }

  /// <summary>
  /// Dispose runs Finalize directly, then tells the runtime to skip the finalizer so it does not
  /// run again at collection.
  /// </summary>
  public void Dispose() {
    Finalize();
 System.GC.SuppressFinalize(this);
  }
  }

 internal sealed partial class _IPJSIPSessionEvents_EventProvider : _IPJSIPSessionEvents_Event, System.IDisposable {
  
  /// <summary>
  /// Same steps as the wrapper provider's Init, but with its own identifier bytes and its own
  /// fields. The two providers share no state.
  /// </summary>
  private void Init() {
    // Query for IConnectionPoint
    System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null; 

    // These bytes select this provider's connection point and differ from the array used by the
    // wrapper provider above.
    System.Guid CLSID_IConnectionPoint = new System.Guid( 
      new byte[] 
      {29, 66, 19, 115, 70, 24, 104, 70, 144, 102, 252, 186, 134, 245, 125, 17});
    ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint
(ref CLSID_IConnectionPoint, out pConnectionPoint);

    m_ConnectionPoint = pConnectionPoint;
    
    // Create the sink helper.
    m_aEventSinkHelpers = new System.Collections.ArrayList();
  }

  /// <summary>
  /// This is the provider's only event, so every sink in its list comes from this add accessor.
  /// </summary>
  public event _IPJSIPSessionEvents_OnSessionStateChangeEventHandler OnSessionStateChange  {
    add {
      lock(this) {
        if(m_ConnectionPoint == null)
           Init();
        // Create a new sink.
        _IPJSIPSessionEvents_SinkHelper EventSink = new PJSIPWrapper_COMLib._IPJSIPSessionEvents_SinkHelper();
        int nCookie = 0;
        m_ConnectionPoint.Advise(EventSink, out nCookie);
        EventSink.m_dwCookie = nCookie;
        EventSink.m_OnSessionStateChangeDelegate = value;
        m_aEventSinkHelpers.Add(EventSink);
      }
    }
    
    remove {
      lock(this) {
        if(m_aEventSinkHelpers == null)
          return;
        
        int cnt = m_aEventSinkHelpers.Count;
        for (int i = 0; i < cnt; i++) {
          _IPJSIPSessionEvents_SinkHelper EventSink = (_IPJSIPSessionEvents_SinkHelper)m_aEventSinkHelpers[i];
          // The null check still matters here: a sink added with a null handler never matches and
          // is never unadvised.
          if (EventSink.m_OnSessionStateChangeDelegate != null &&  EventSink.m_OnSessionStateChangeDelegate.Equals(value)) {
            m_aEventSinkHelpers.RemoveAt(i);
            m_ConnectionPoint.Unadvise(EventSink.m_dwCookie);
            // With a single event, cnt == 1 means the last handler of this provider is going, so
            // the connection point is released and Init runs again on the next add.
            if(cnt == 1) {
              System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
    }
  } 
 
  private System.WeakReference m_wkConnectionPointContainer = null;
  private System.Collections.ArrayList m_aEventSinkHelpers = null;
  private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;

  public _IPJSIPSessionEvents_EventProvider(object ConnectionPointContainerObject) {
    // Same cast and weak holding as the wrapper provider's constructor, applied to this provider's
    // own container.
    m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainerObject);
  }

  /// <summary>
  /// Same disposal order: Finalize first, then the finalizer is suppressed.
  /// </summary>
  public void Dispose() {
    Finalize();
 System.GC.SuppressFinalize(this);
  }
  }

}
