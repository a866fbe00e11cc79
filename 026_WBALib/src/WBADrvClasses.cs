/*
 * Declares two COM coclass wrappers so managed code can create and call a native driver object.
 * Each class is marked ComImport with a CLSID, so constructing it with new asks COM to create the
 * registered object. Every member is an extern InternalCall whose body the runtime supplies by
 * forwarding the call to that object. Neither class has fields: any state, such as whether the
 * port is open, lives in the COM object and is read back through the properties. WBADrv2Class
 * repeats the WBADrvClass members with the same DispIds and adds polling, dialog methods and four
 * events from the IWBAEvents source interface.
 */
namespace WBALib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;


    /// <summary>
    /// The Guid is the CLSID used when the object is created; if no COM server is registered under
    /// it, construction throws a COMException. ClassInterface None means no class interface is
    /// generated, so calls reach the object through the interfaces listed on the next line.
    /// FCanCreate and FControl mark it as a creatable control.
    /// </summary>
    [ComImport, Guid("EC5E8466-08AD-4462-92D3-BE256661A86A"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ClassInterface(ClassInterfaceType.None)]
    public class WBADrvClass : IWBA003, WBADrv
    {
        /// <summary>
        /// Each DispId must equal the dispatch ID of the same member in the COM type library.
        /// Late-bound IDispatch callers look members up by this number, so a mismatch sends the
        /// call to a different member. The order of attributes inside the brackets has no effect.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadStatus();
        /// <summary>
        /// The numbers skip 4 between ReadStatus (3) and OpenPort (5) because PortOpened below uses
        /// 4; methods and properties share one DispId space.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern bool OpenPort();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern bool ClosePort();
        /// <summary>
        /// 0x11 is decimal 17. Hex and decimal forms are mixed, as in 0x13 (19) followed by 20, but
        /// both name the same type library numbers.
        /// </summary>
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Reset();
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Stack1();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        public virtual extern bool Stack2();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)]
        public virtual extern bool Return();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        public virtual extern bool Hold();
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Wait();
        /// <summary>
        /// WriteEnabledDenominations is 30 while ReadEnabledDenominations is 0x30 (48). The other
        /// write/read pairs differ by 8 (41 and 49, 42 and 50) or 6 (45 and 51), so there is no
        /// fixed offset, and each value must be copied from the type library as is.
        /// </summary>
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteEnabledDenominations();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x29)]
        public virtual extern bool WriteValidatedDenominations();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2a)]
        public virtual extern bool WriteInhibitStatus();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2d)]
        public virtual extern bool WriteDirection();
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteOptionalSettings();
        [DispId(0x30), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadEnabledDenominations();
        [DispId(0x31), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadValidatedDenominations();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(50)]
        public virtual extern bool ReadInhibitStatus();
        [DispId(0x33), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadDirection();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        public virtual extern bool ReadOptionalSettings();
        [DispId(0x35), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadModelID();
        [DispId(0x37), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadBootVersion();
        /// <summary>
        /// Ack's 0x19 (25) falls between Wait (0x16) and the write group, so declaration order and
        /// DispId order differ here.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Ack();
        /// <summary>
        /// The properties are extern accessors. Each read is a separate call into the COM object,
        /// so two reads can return different values if the object changes between them.
        /// </summary>
        [DispId(1)]
        public virtual extern int ResultCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// MarshalAs BStr makes the marshaler convert the returned COM BSTR into a managed string
        /// and free the native copy.
        /// </summary>
        [DispId(2)]
        public virtual extern string ResultDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        public virtual extern bool PortOpened { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(7)]
        public virtual extern int StatusCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(8)]
        public virtual extern string StatusDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        public virtual extern int Denomination { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// InhibitStatus is the only property with a setter, so setting it is a COM property put.
        /// Its DispId 43 (0x2b) lies between WriteInhibitStatus (0x2a) and WriteDirection (0x2d).
        /// </summary>
        [DispId(43)]
        public virtual extern int InhibitStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
    }

    /// <summary>
    /// ComSourceInterfaces names IWBAEvents as the outgoing event interface. The string is a
    /// null-separated list ending in a double null, so it lists exactly one interface. The runtime
    /// uses it to connect the events declared at the end of this class to the object's connection
    /// point.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("7EB7310A-A4A9-41E9-93D1-4A3B76B73F11"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("WBALib.IWBAEvents\0\0")]
    public class WBADrv2Class : IWBA003_3, WBADrv2, IWBAEvents_Event
    {
        /// <summary>
        /// Every member shared with WBADrvClass keeps the same DispId, so a given number means the
        /// same operation on either class. Keep the two in step if either changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern bool ReadStatus();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern bool OpenPort();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ClosePort();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Reset();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        public virtual extern bool Stack1();
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Stack2();
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Return();
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Hold();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        public virtual extern bool Wait();
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteEnabledDenominations();
        [DispId(0x29), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteValidatedDenominations();
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteInhibitStatus();
        [DispId(0x2d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WriteDirection();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2f)]
        public virtual extern bool WriteOptionalSettings();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x30)]
        public virtual extern bool ReadEnabledDenominations();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x31)]
        public virtual extern bool ReadValidatedDenominations();
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadInhibitStatus();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x33)]
        public virtual extern bool ReadDirection();
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadOptionalSettings();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x35)]
        public virtual extern bool ReadModelID();
        [DispId(0x37), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReadBootVersion();
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Ack();
        [DispId(1)]
        public virtual extern int ResultCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(2)]
        public virtual extern string ResultDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        public virtual extern bool PortOpened { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(7)]
        public virtual extern int StatusCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(8)]
        public virtual extern string StatusDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        public virtual extern int Denomination { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(43)]
        public virtual extern int InhibitStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// StartPolling (0x1a) and StopPolling (0x1b) exist only on this class, so they are
        /// reachable only through WBADrv2Class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        public virtual extern bool StartPolling();
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool StopPolling();
        /// <summary>
        /// ShowProperties, ShowFindDlg and SetDefaults return int rather than bool, unlike the
        /// device methods above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x39)]
        public virtual extern int ShowProperties();
        [DispId(0x3b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ShowFindDlg();
        /// <summary>
        /// -552 is the standard DISPID_ABOUTBOX that ActiveX containers invoke to show a control's
        /// About dialog, so it must stay at that reserved negative value.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AboutBox();
        [DispId(0x3d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetDefaults();
        /// <summary>
        /// The events are extern and come from IWBAEvents_Event. Handlers attached here receive the
        /// calls the COM object makes on the IWBAEvents source interface named on the class.
        /// </summary>
        public virtual extern event IWBAEvents_ErrorEventHandler Error;
        public virtual extern event IWBAEvents_BillEventHandler Bill;
        public virtual extern event IWBAEvents_RejectEventHandler Reject;
        public virtual extern event IWBAEvents_StackedEventHandler Stacked;
    }
}
