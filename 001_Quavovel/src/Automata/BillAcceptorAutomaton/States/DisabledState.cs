/*
 * Handles the bill acceptor's callbacks while it is disabled, sharing StateMachineData with the
 * other states and with the main automaton in data.QuavovelStateMachine. Enable applies the
 * forbidden nominals and asks the device to accept a bill. The device's reply is then turned into
 * a machine event on the sink plus calls into the main automaton. A note that passes both checks
 * has its nominal saved and is sent to the stacker. A refused note is returned. Device faults are
 * logged at debug level, cast as one error event, flagged to the main automaton and reported.
 */
using System;
using System.Reflection;
using log4net;
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;
using AlriNix;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	internal class DisabledState : State
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent enabledEvent = new MachineEvent("enabled");
		public static readonly MachineEvent stackerOpenedEvent = new MachineEvent("stackerOpened");
		public static readonly MachineEvent billAcceptedEvent = new MachineEvent("billAccepted");
		public static readonly MachineEvent errorEvent = new MachineEvent("error");

		public DisabledState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		/// <summary>
		/// The forbidden list is applied before AcceptBill, so it is in place before the device can
		/// offer a note.
		/// </summary>
		public override void Enable(string forbiddenNominals)
		{
			SetForbiddenNominals(forbiddenNominals);

			data.Adapter.BillAcceptor.AcceptBill();
		}

		public override void Enabled()
		{
			eventSink.CastEvent(enabledEvent);
		}

		/// <summary>
		/// ForbiddenNominals is searched with the nominal's decimal text, so 500 is looked up as
		/// "500". Because &amp;&amp; short-circuits, BillRecognized is never asked about a
		/// forbidden note.
		/// </summary>
		public override void BillAccepted(int nominal)
		{
			// A forbidden note, or one the main automaton refuses, is returned without casting an
			// event or recording its nominal.
			if (!data.ForbiddenNominals.Contains(nominal.ToString()) && data.QuavovelStateMachine.BillRecognized(nominal))
			{
				eventSink.CastEvent(billAcceptedEvent);
				data.QuavovelStateMachine.BillAcceptanceStarted();
				// The nominal is saved before Stack is requested because StackState.StackDone
				// reads data.Nominal to credit the main automaton.
				data.Nominal = nominal;
				data.Adapter.BillAcceptor.Stack();
			}
			else
			{
				data.Adapter.BillAcceptor.Return();
			}
		}

		/// <summary>
		/// Collection is started before the error is flagged, and the cash box opening is reported
		/// last.
		/// </summary>
		public override void StackerOpenError()
		{
			eventSink.CastEvent(stackerOpenedEvent);
			data.QuavovelStateMachine.Collect();
			data.QuavovelStateMachine.BillAcceptorError();
			ReportCashBoxOpened();
		}

		/// <summary>
		/// This handler and the two below differ only in their log text.
		/// </summary>
		public override void DeviceUnavailableError(string description)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Ошибка купюроприемника DeviceUnavailable: " + description + ".");
			}
			eventSink.CastEvent(errorEvent);
			data.QuavovelStateMachine.BillAcceptorError();
			ReportBillAcceptorError();
		}

		public override void HardwareError(string description)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Ошибка купюроприемника HardwareError: " + description + ".");
			}
			eventSink.CastEvent(errorEvent);
			data.QuavovelStateMachine.BillAcceptorError();
			ReportBillAcceptorError();
		}

		public override void FailureError(string description)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Ошибка купюроприемника: " + description + ".");
			}
			eventSink.CastEvent(errorEvent);
			data.QuavovelStateMachine.BillAcceptorError();
			ReportBillAcceptorError();
		}
	}
}
