/*
 * Declares the COM interop surface of a note validator driver. The driver is reached through dual
 * interfaces: each command method returns only a bool, and the details are read afterwards from
 * properties. IWBA003_2 and IWBA003_3 each repeat all of their base's members and then add more.
 * The driver reports events through the IWBAEvents dispatch interface. IWBAEvents_SinkHelper
 * receives those callbacks and hands each one to a .NET delegate. WBADrv and WBADrv2 are the types
 * code names when it creates a driver object, and WBADrv2 also exposes the events.
 */
namespace WBALib
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System;

	/// <summary>
	/// This interface has no InterfaceType attribute, so it is imported as dual and called through
	/// its vtable. The slot of each member follows its position in this declaration, not its
	/// DispId. Moving, inserting or removing a member here shifts every later call onto the wrong
	/// native function.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[Guid("20CD2E87-DF4A-4C98-8556-D9D10299B805")]
	[ComImport]
	public interface IWBA003
	{
		/// <summary>
		/// Each command reports only whether it succeeded. To learn why one failed, read ResultCode
		/// and ResultDescription before issuing the next command, because the next call replaces
		/// them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		bool ReadStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		bool OpenPort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		bool ClosePort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		bool Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		bool Stack1();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		bool Stack2();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		bool Return();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		bool Hold();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		bool Wait();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		bool WriteEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		bool WriteValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(42)]
		bool WriteInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		bool WriteDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(47)]
		bool WriteOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(48)]
		bool ReadEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		bool ReadValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50)]
		bool ReadInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(51)]
		bool ReadDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		bool ReadOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		bool ReadModelID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(55)]
		bool ReadBootVersion();
		/// <summary>
		/// Ack has DispId 25 but sits after DispId 55. It must stay in this position because the
		/// vtable slot, not the DispId, decides which function is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		bool Ack();
		/// <summary>
		/// The driver's state after the last call: ResultCode and ResultDescription give the result of
		/// the exchange (0, or a negative error), StatusCode and StatusDescription the validator's last
		/// status, Denomination the note code of an escrow status. WriteInhibitStatus sends
		/// InhibitStatus (1 inhibits acceptance, 0 allows it).
		/// </summary>
		[DispId(1)]
		int ResultCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(2)]
		string ResultDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		/// <summary>
		/// Reports whether the port is currently open. Commands can check it before they are
		/// issued.
		/// </summary>
		[DispId(4)]
		bool PortOpened { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(7)]
		int StatusCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(8)]
		string StatusDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(9)]
		int Denomination { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		/// <summary>
		/// Setting this property only changes the stored value; nothing reaches the validator until
		/// WriteInhibitStatus is called.
		/// </summary>
		[DispId(43)]
		int InhibitStatus { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
	}
	/// <summary>
	/// COM interop does not build the vtable from .NET interface inheritance. A derived ComImport
	/// interface must therefore redeclare every base member, in the same order and with the same
	/// DispIds, before its own additions.
	/// </summary>
	[Guid("CE9EC66B-C3C0-4F0A-8CC0-4F1E71F956AC")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface IWBA003_2 : IWBA003
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		bool ReadStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		bool OpenPort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		bool ClosePort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		bool Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		bool Stack1();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		bool Stack2();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		bool Return();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		bool Hold();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		bool Wait();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		bool WriteEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		bool WriteValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(42)]
		bool WriteInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		bool WriteDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(47)]
		bool WriteOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(48)]
		bool ReadEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		bool ReadValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50)]
		bool ReadInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(51)]
		bool ReadDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		bool ReadOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		bool ReadModelID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(55)]
		bool ReadBootVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		bool Ack();
		[DispId(1)]
		int ResultCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(2)]
		string ResultDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(4)]
		bool PortOpened { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(7)]
		int StatusCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(8)]
		string StatusDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(9)]
		int Denomination { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(43)]
		int InhibitStatus { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		/// <summary>
		/// StartPolling and StopPolling come after all the inherited members, so they take the
		/// vtable slots that follow the base layout.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		bool StartPolling();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		bool StopPolling();
	}
	/// <summary>
	/// This interface shares its GUID with WBADrv2. Its inherited block must stay identical to
	/// IWBA003_2's, with the new members only at the end.
	/// </summary>
	[Guid("C384EAA6-1551-45ED-B163-58650594BF01")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface IWBA003_3 : IWBA003_2
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		bool ReadStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		bool OpenPort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		bool ClosePort();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		bool Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		bool Stack1();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		bool Stack2();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		bool Return();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		bool Hold();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		bool Wait();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(30)]
		bool WriteEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(41)]
		bool WriteValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(42)]
		bool WriteInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(45)]
		bool WriteDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(47)]
		bool WriteOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(48)]
		bool ReadEnabledDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(49)]
		bool ReadValidatedDenominations();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50)]
		bool ReadInhibitStatus();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(51)]
		bool ReadDirection();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(52)]
		bool ReadOptionalSettings();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(53)]
		bool ReadModelID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(55)]
		bool ReadBootVersion();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		bool Ack();
		[DispId(1)]
		int ResultCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(2)]
		string ResultDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(4)]
		bool PortOpened { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(7)]
		int StatusCode { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(8)]
		string StatusDescription { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(9)]
		int Denomination { [MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(43)]
		int InhibitStatus { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		bool StartPolling();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		bool StopPolling();
		/// <summary>
		/// Unlike the commands, ShowProperties, ShowFindDlg and SetDefaults return an int rather
		/// than a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(57)]
		int ShowProperties();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(59)]
		int ShowFindDlg();
		/// <summary>
		/// DispId -552 is the standard ActiveX DISPID_ABOUTBOX, which is why it falls outside the
		/// driver's positive DispId range.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-552)]
		void AboutBox();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(61)]
		int SetDefaults();
	}
	/// <summary>
	/// The handler decides through Accept whether the reported note is taken. Summ is passed on
	/// unchanged from the driver's Bill callback.
	/// </summary>
	[ComVisible(false)]
	public delegate void IWBAEvents_BillEventHandler([In] int Summ, out bool Accept);
	[ComVisible(false)]
	public delegate void IWBAEvents_ErrorEventHandler([In] int ErrorCode, [In] int ExtErrorCode, [In, MarshalAs(UnmanagedType.BStr)] string ErrorDescription);
	[ComVisible(false)]
	public delegate void IWBAEvents_RejectEventHandler([In] int ErrorCode, [In] int ExtErrorCode, [In, MarshalAs(UnmanagedType.BStr)] string ErrorDescription);
	[ComVisible(false)]
	public delegate void IWBAEvents_StackedEventHandler();
	/// <summary>
	/// Serves as the callback object the driver invokes through IWBAEvents. Each method forwards to
	/// the delegate field of the same event, and unset fields turn events into no-ops. The fields
	/// are public so that code connecting the sink can fill them in.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IWBAEvents_SinkHelper : IWBAEvents
	{
		public IWBAEvents_StackedEventHandler m_StackedDelegate;
		public IWBAEvents_RejectEventHandler m_RejectDelegate;
		public IWBAEvents_BillEventHandler m_BillDelegate;
		public IWBAEvents_ErrorEventHandler m_ErrorDelegate;
		/// <summary>
		/// Stays 0 from construction until code outside this class assigns it.
		/// </summary>
		public int m_dwCookie;
		/// <summary>
		/// Does nothing when no handler is set, so a stacked notice is dropped without any error.
		/// </summary>
		public void Stacked()
		{
			if (m_StackedDelegate != null)
			{
				m_StackedDelegate.Invoke();
				return;
			}
		}
		/// <summary>
		/// Forwards the three arguments in the same order as IWBAEvents.Reject.
		/// </summary>
		public void Reject(int a, int b, string c)
		{
			if (m_RejectDelegate != null)
			{
				m_RejectDelegate.Invoke(a, b, c);
				return;
			}
		}
		/// <summary>
		/// An out parameter must be assigned on every path. With no handler attached, the sink
		/// therefore answers false, so the driver is told the note is not accepted.
		/// </summary>
		public void Bill(int a, out bool b)
		{
			if (m_BillDelegate != null)
			{
				m_BillDelegate.Invoke(a, out b);
				return;
			}
			b = false;
		}
		/// <summary>
		/// Same forwarding pattern as Reject; an error callback with no handler attached is
		/// discarded.
		/// </summary>
		public void Error(int a, int b, string c)
		{
			if (m_ErrorDelegate != null)
			{
				m_ErrorDelegate.Invoke(a, b, c);
				return;
			}
		}
		/// <summary>
		/// The constructor is internal, so only code in this assembly can create a sink. It starts
		/// with every delegate null and the cookie at 0.
		/// </summary>
		internal IWBAEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_StackedDelegate = null;
			m_RejectDelegate = null;
			m_BillDelegate = null;
			m_ErrorDelegate = null;
		}
	}
	/// <summary>
	/// This is a pure dispatch interface, so the driver calls its members by DispId through
	/// IDispatch and their order does not matter. The DispIds 1 to 4 must match what the driver
	/// raises.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("D9C94013-CF00-4324-BE83-DBAC0D2D79C0")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IWBAEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void Error([In] int ErrorCode, [In] int ExtErrorCode, [In, MarshalAs(UnmanagedType.BStr)] string ErrorDescription);
		/// <summary>
		/// Bill is the only callback that sends a value back to the driver: the Accept flag set by
		/// the sink.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void Bill([In] int Summ, out bool Accept);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void Reject([In] int ErrorCode, [In] int ExtErrorCode, [In, MarshalAs(UnmanagedType.BStr)] string ErrorDescription);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void Stacked();
	}
	/// <summary>
	/// The coclass interfaces: what code names when it creates a driver object.
	/// </summary>
	[Guid("20CD2E87-DF4A-4C98-8556-D9D10299B805")]
	[CoClass(typeof(WBADrvClass))]
	[ComImport]
	public interface WBADrv : IWBA003
	{
	}
	/// <summary>
	/// Combining IWBA003_3 with IWBAEvents_Event lets one reference both send commands and
	/// subscribe to the four driver events.
	/// </summary>
	[Guid("C384EAA6-1551-45ED-B163-58650594BF01")]
	[CoClass(typeof(WBADrv2Class))]
	[ComImport]
	public interface WBADrv2 : IWBA003_3, IWBAEvents_Event
	{
	}
	/// <summary>
	/// The IWBAEvents callbacks as .NET events; IWBAEvents_EventProvider connects a handler to the
	/// driver's connection point.
	/// </summary>
	[ComEventInterface(typeof(IWBAEvents), typeof(IWBAEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface IWBAEvents_Event
	{
		/// <summary>
		/// Handlers must match the delegate signatures above, because IWBAEvents_SinkHelper stores
		/// them in fields of exactly these types.
		/// </summary>
		event IWBAEvents_ErrorEventHandler Error;
		event IWBAEvents_BillEventHandler Bill;
		event IWBAEvents_RejectEventHandler Reject;
		event IWBAEvents_StackedEventHandler Stacked;
	}
}
