/*
 * Reacts to device and server notifications during a session that cannot go on normally. Each
 * problem sets its flag in data.ErrorRegister. Each resolution clears only its own flag and acts
 * only while ErrorRegister.IsEmpty, so clearing one problem cannot hide another that is still
 * pending. Printer problems instead clear data.IsPrinterAvailable. That value later decides
 * whether bill recognition opens a check and what the front end is told on pause or resume. Card
 * callbacks are passed on to the front end.
 */
using System.Reflection;
using log4net;
using Quavovel.Automata.QuavovelAutomaton.DataModel;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
	internal class InvalidSessionState : SessionState
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent paymentBufferAvailableEvent = new MachineEvent("paymentBufferAvailable");
		public static readonly MachineEvent billAcceptorResolvedEvent = new MachineEvent("billAcceptorResolved");
		public static readonly MachineEvent resumeRequestEvent = new MachineEvent("ResumeRequest");

		public InvalidSessionState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		/// <summary>
		/// This path allows resets of all devices, whereas PauseState denies them when it resumes.
		/// </summary>
		public override void EndSession()
		{
			eventSink.CastEvent(endSessionEvent);
			FinalizeSession();

			data.Adapter.FrontEnd.Pause(data.IsPrinterAvailable);
			data.Adapter.Switcher.AllowReset(QuavovelDeviceInterface.DeviceType.All);
			ReportDisabled();
		}

		/// <summary>
		/// Without a printer every note is accepted. With one, the result is whatever OpenCheck
		/// returns, so a check that cannot be opened refuses the note.
		/// </summary>
		public override bool BillRecognized(int nominal)
		{
			return data.IsPrinterAvailable? data.Adapter.Printer.OpenCheck(): true;
		}

		/// <summary>
		/// No flag is cleared here. Enabled is reported and a resume cast only if nothing is
		/// pending, but the front end is told the card acceptor is ready in every case.
		/// </summary>
		public override void CardAcceptorReady()
		{
			if (data.ErrorRegister.IsEmpty)
			{
				ReportEnabled();
				eventSink.CastEvent(resumeRequestEvent);
			}
			if (log.IsDebugEnabled)
			{
				log.Debug("CardAcceptor готов к работе");
			}
			data.Adapter.FrontEnd.CardAcceptorReady();
		}

		/// <summary>
		/// Unlike BillAcceptorResolved, this neither resumes the front end nor reports enabled.
		/// </summary>
		public override void PaymentBufferAvailable()
		{
			data.ErrorRegister.IsPaymentServerBufferFull = false;

			if (data.ErrorRegister.IsEmpty)
			{
				eventSink.CastEvent(paymentBufferAvailableEvent);
			}
		}

		public override void BillAcceptorResolved()
		{
			data.ErrorRegister.IsBillAcceptorError = false;
			if (data.ErrorRegister.IsEmpty)
			{
				eventSink.CastEvent(billAcceptorResolvedEvent);
				data.Adapter.FrontEnd.Resume(data.IsPrinterAvailable);
				ReportEnabled();
			}
		}

		/// <summary>
		/// While this flag is set, IsEmpty stays false, so no other resolution can resume until
		/// BillAcceptorResolved clears it.
		/// </summary>
		public override void BillAcceptorError()
		{
			data.ErrorRegister.IsBillAcceptorError = true;
			data.Adapter.FrontEnd.BillAcceptorError();
		}

		/// <summary>
		/// NoPaper has the same effect. Neither touches ErrorRegister, so a printer fault does not
		/// block resuming; later calls just run without a printer.
		/// </summary>
		public override void PrinterError(string description)
		{
			data.IsPrinterAvailable = false;
			data.Adapter.FrontEnd.PrinterError();
		}

		public override void NoPaper()
		{
			data.IsPrinterAvailable = false;
			data.Adapter.FrontEnd.PrinterError();
		}

		public override void ResumeRequest()
		{
			data.ErrorRegister.IsPauseRequested = false;
			if (data.ErrorRegister.IsEmpty)
			{
				ReportEnabled();
				eventSink.CastEvent(resumeRequestEvent);
			}
		}

		/// <summary>
		/// Only records the request; nothing is paused here.
		/// </summary>
		public override void PauseRequest()
		{
			data.ErrorRegister.IsPauseRequested = true;
		}

		public override void CardAccepted(string cardId, string operationId)
		{
			data.Adapter.FrontEnd.CardAccepted(cardId, operationId);
		}

		public override void CardAcceptorError(string message)
		{
			log.Info("Ошибка при работе с картой");
			log.Warn("Ошибка работы с картой: " + message + ".");
			data.Adapter.FrontEnd.CardAcceptorError(message);
		}

		/// <summary>
		/// The balance is fetched after the front end learns of the charge.
		/// </summary>
		public override void CardCharged(string cardId, string operationId)
		{
			data.Adapter.FrontEnd.CardCharged(cardId, operationId);
			GetBalance();
		}
	}
}
