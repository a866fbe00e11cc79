/*
 * Pause state of the main automaton. It serves service tasks: simple device calls, collection
 * checks with cash box fullness reports, and report printing. It also tracks in data.ErrorRegister
 * why the automaton is paused. The ways out (bill acceptor resolved, payment buffer available,
 * resume request, card acceptor ready, reset done) act only when ErrorRegister.IsEmpty is true.
 * Each then denies resets of all devices, resumes the front end with the printer availability,
 * reports enabled and casts an event. All but card acceptor ready first clear their own flag. A
 * connecting interface denies resets and pauses the front end again.
 */
using System.Reflection;
using log4net;
using Quavovel.Automata.QuavovelAutomaton.DataModel;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
	internal class PauseState : State
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent billAcceptorResolvedEvent = new MachineEvent("billAcceptorResolved");
		public static readonly MachineEvent paymentBufferAvailableEvent = new MachineEvent("paymentBufferAvailable");
		public static readonly MachineEvent resumeRequestEvent = new MachineEvent("resumeRequest");
		public static readonly MachineEvent resetDoneEvent = new MachineEvent("resetDone");

		public PauseState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void CallSimpleDevice(string deviceName, string message)
		{
			DoCallSimpleDevice(deviceName, message);
		}

		/// <summary>
		/// The collection check is printed before cash box fullness is reported.
		/// </summary>
		public override void Collect()
		{
			PrintCollectionCheck();
			ReportCashBoxFullness();
		}

		/// <summary>
		/// Only records the fault, which holds every exit closed until BillAcceptorResolved clears
		/// it.
		/// </summary>
		public override void BillAcceptorError()
		{
			data.ErrorRegister.IsBillAcceptorError = true;
		}

		public override void BillAcceptorResolved()
		{
			data.ErrorRegister.IsBillAcceptorError = false;
			if (data.ErrorRegister.IsEmpty)
			{
				eventSink.CastEvent(billAcceptorResolvedEvent);
				data.Adapter.Switcher.DenyReset(QuavovelDeviceInterface.DeviceType.All);
				data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
				ReportEnabled();
			}
		}

		public override void PaymentBufferAvailable()
		{
			data.ErrorRegister.IsPaymentServerBufferFull = false;
			if (data.ErrorRegister.IsEmpty)
			{
				eventSink.CastEvent(paymentBufferAvailableEvent);
				data.Adapter.Switcher.DenyReset(QuavovelDeviceInterface.DeviceType.All);
				data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
				ReportEnabled();
			}
		}

		/// <summary>
		/// ErrorRegister is left unchanged; the front end is sent Pause again with the current
		/// printer availability.
		/// </summary>
		public override void InterfaceConnected()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Подключение интерфейса.");
			}
			data.Adapter.Switcher.DenyReset(QuavovelDeviceInterface.DeviceType.All);
			data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);
		}

		public override void PauseRequest()
		{
			data.ErrorRegister.IsPauseRequested = true;
		}

		public override void ResumeRequest()
		{
			data.ErrorRegister.IsPauseRequested = false;
			if (data.ErrorRegister.IsEmpty)
			{
				eventSink.CastEvent(resumeRequestEvent);
				data.Adapter.Switcher.DenyReset(QuavovelDeviceInterface.DeviceType.All);
				data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
				ReportEnabled();
			}
		}

		/// <summary>
		/// The automaton leaves the pause through ExitPause only if nothing is pending, yet the
		/// front end hears the card acceptor is ready either way.
		/// </summary>
		public override void CardAcceptorReady()
		{
			ExitPause();
			data.Adapter.FrontEnd.CardAcceptorReady();
		}

		public override void PrintReport()
		{
			DoPrintReport();
		}

		/// <summary>
		/// Clearing IsResetRequested lets a finished reset release the pause. The devices argument
		/// is not read.
		/// </summary>
		public override void ResetDone(QuavovelDeviceInterface.IDevice[] devices)
		{
			data.ErrorRegister.IsResetRequested = false;
			ExitPause();
		}

		/// <summary>
		/// Shared by CardAcceptorReady and ResetDone, so both leave by casting resumeRequestEvent.
		/// For example, with IsBillAcceptorError still true, IsEmpty is false and nothing happens.
		/// </summary>
		private void ExitPause()
		{
			if (data.ErrorRegister.IsEmpty)
			{
				data.Adapter.Switcher.DenyReset(QuavovelDeviceInterface.DeviceType.All);
				eventSink.CastEvent(resumeRequestEvent);
				data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
				ReportEnabled();
			}
		}
	}
}
