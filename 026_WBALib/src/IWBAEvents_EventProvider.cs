/*
 * Bridges a COM connection point to .NET events: the provider implements the IWBAEvents_Event
 * interface, and each handler added to Stacked, Reject, Bill or Error gets its own
 * IWBAEvents_SinkHelper, advised on one shared connection point. The connection point is looked up
 * lazily on the first subscription, and all four event kinds share a single helper list. Removing
 * the last remaining helper of any kind releases the connection point and clears the list, so a
 * later add starts again through Init. Every add and remove holds the monitor on this instance, so
 * subscription changes are serialized.
 */
namespace WBALib {
    
    
    internal sealed partial class IWBAEvents_EventProvider : IWBAEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Supplied by the constructor and kept for the object's lifetime; Init queries it again
        /// whenever the connection point has been released.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One entry per subscription across all four event kinds, each holding its advise cookie
        /// and exactly one non-null delegate field; null until the first add and again after the
        /// last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not yet initialized, or released after the last handler was removed; each add
        /// checks this to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Must run under the instance lock, before any Advise call; it also replaces the helper
        /// list with a new empty one.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.UCOMIConnectionPoint tmpConnectionPoint = null;
            // Fixed interface identifier built from a 16-byte array, naming the connection point
            // requested from the container.
            System.Guid tmpGuid = new System.Guid(new byte[] { 19, 64, 201, 217, 0, 207, 36, 67, 190, 131, 219, 172, 13, 45, 121, 192 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.UCOMIConnectionPoint)(tmpConnectionPoint));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each call advises a new sink helper, so adding the same delegate twice creates two
        /// separate COM connections, and the sink fires once for each.
        /// </summary>
        public void add_Stacked(IWBAEvents_StackedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IWBAEvents_SinkHelper tmpSinkHelper = new IWBAEvents_SinkHelper();
                int tmpCookie = 0;
                // Advise hands the helper to the COM source and returns the cookie that Unadvise
                // later needs to disconnect this exact sink.
                this.m_ConnectionPoint.Advise(((object)(tmpSinkHelper)), out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_StackedDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(tmpSinkHelper)));
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Finds the first helper whose Stacked delegate equals value and disconnects it; a
        /// delegate that matches no helper leaves everything unchanged.
        /// </summary>
        public void remove_Stacked(IWBAEvents_StackedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                // The count is taken before any removal and covers helpers of all event kinds, so
                // it is the number of subscriptions before this one goes away.
                int tmpCount = this.m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                    IWBAEvents_SinkHelper tmpSinkHelper = ((IWBAEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                    // Delegate equality compares target and method, so a different delegate
                    // instance wrapping the same method on the same object still matches.
                    if ((((tmpSinkHelper.m_StackedDelegate != null) 
                                && tmpSinkHelper.m_StackedDelegate.Equals(value)) 
                                == true)) {
                        // Removing inside the loop is safe only because every matching path breaks
                        // straight after, so the index is never advanced past a shifted entry.
                        this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // Example: with a Bill and a Stacked handler registered, tmpCount is 2, so
                        // removing Stacked keeps the connection point open for Bill; with a single
                        // handler, tmpCount is 1 and the code goes on to release.
                        if ((tmpCount > 1)) {
                            break;
                        }
                        // Releases the runtime wrapper for the connection point once no sink is
                        // advised on it; nulling both fields right after makes the next add call
                        // Init again.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_Stacked, with the handler stored in the Reject field of its own
        /// helper.
        /// </summary>
        public void add_Reject(IWBAEvents_RejectEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IWBAEvents_SinkHelper tmpSinkHelper = new IWBAEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(((object)(tmpSinkHelper)), out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_RejectDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(tmpSinkHelper)));
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same search and release rules as remove_Stacked, matching on the Reject field only, so a
        /// Reject removal cannot detach a handler of another kind.
        /// </summary>
        public void remove_Reject(IWBAEvents_RejectEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                int tmpCount = this.m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                    IWBAEvents_SinkHelper tmpSinkHelper = ((IWBAEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                    if ((((tmpSinkHelper.m_RejectDelegate != null) 
                                && tmpSinkHelper.m_RejectDelegate.Equals(value)) 
                                == true)) {
                        this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((tmpCount > 1)) {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_Stacked, with the handler stored in the Bill field of its own helper.
        /// </summary>
        public void add_Bill(IWBAEvents_BillEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IWBAEvents_SinkHelper tmpSinkHelper = new IWBAEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(((object)(tmpSinkHelper)), out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_BillDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(tmpSinkHelper)));
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same search and release rules as remove_Stacked, matching on the Bill field only.
        /// </summary>
        public void remove_Bill(IWBAEvents_BillEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                int tmpCount = this.m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                    IWBAEvents_SinkHelper tmpSinkHelper = ((IWBAEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                    if ((((tmpSinkHelper.m_BillDelegate != null) 
                                && tmpSinkHelper.m_BillDelegate.Equals(value)) 
                                == true)) {
                        this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((tmpCount > 1)) {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_Stacked, with the handler stored in the Error field of its own helper.
        /// </summary>
        public void add_Error(IWBAEvents_ErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IWBAEvents_SinkHelper tmpSinkHelper = new IWBAEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(((object)(tmpSinkHelper)), out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_ErrorDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(tmpSinkHelper)));
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same search and release rules as remove_Stacked, matching on the Error field only.
        /// </summary>
        public void remove_Error(IWBAEvents_ErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                int tmpCount = this.m_aEventSinkHelpers.Count;
                for (int tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                    IWBAEvents_SinkHelper tmpSinkHelper = ((IWBAEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                    if ((((tmpSinkHelper.m_ErrorDelegate != null) 
                                && tmpSinkHelper.m_ErrorDelegate.Equals(value)) 
                                == true)) {
                        this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((tmpCount > 1)) {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Explicit interface events send += and -= on the interface to the locked public add and
        /// remove methods above.
        /// </summary>
        event IWBAEvents_StackedEventHandler IWBAEvents_Event.Stacked { add { add_Stacked(value); } remove { remove_Stacked(value); } }
        event IWBAEvents_RejectEventHandler IWBAEvents_Event.Reject { add { add_Reject(value); } remove { remove_Reject(value); } }
        event IWBAEvents_BillEventHandler IWBAEvents_Event.Bill { add { add_Bill(value); } remove { remove_Bill(value); } }
        event IWBAEvents_ErrorEventHandler IWBAEvents_Event.Error { add { add_Error(value); } remove { remove_Error(value); } }
        
        /// <summary>
        /// Only casts and stores the container; an object that does not implement the container
        /// interface throws InvalidCastException here, and no connection point is looked up until
        /// the first add.
        /// </summary>
        public IWBAEvents_EventProvider(object pConnectionPointContainer) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.UCOMIConnectionPointContainer)(pConnectionPointContainer));
        }
        
        /// <summary>
        /// Invokes Finalize through reflection on this instance, then calls SuppressFinalize so the
        /// garbage collector does not queue the object for finalization again.
        /// </summary>
        public void Dispose() {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
