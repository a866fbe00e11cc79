/*
 * Handles the result of a stack or return request on the bill acceptor. A finished stack casts
 * stackDone and credits the main automaton with data.Nominal, the value saved when the note was
 * accepted. A returned note is reported as BillReturned instead, so nothing is credited. A full
 * stacker and each device fault are cast as events, reported to the technical server and flagged
 * as a bill acceptor error in the main automaton. A full box goes to CashBoxFull and every other
 * fault to CashBoxError.
 */
using System.Reflection;
using log4net;
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;
using AlriNix;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	internal class StackState : State
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent stackDoneEvent = new MachineEvent("stackDone");
		public static readonly MachineEvent stackerFullEvent = new MachineEvent("stackerFull");
		public static readonly MachineEvent billReturnedEvent = new MachineEvent("billReturned");
		public static readonly MachineEvent errorEvent = new MachineEvent("error");

		public StackState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void StackDone()
		{
			eventSink.CastEvent(stackDoneEvent);
			data.QuavovelStateMachine.BillAccepted(data.Nominal);
		}

		public override void StackerFullError()
		{
			eventSink.CastEvent(stackerFullEvent);
			data.Adapter.TechnicalServer.CashBoxFull();
			data.QuavovelStateMachine.BillAcceptorError();
		}

		/// <summary>
		/// data.Nominal is left as it is here; only BillReturned reaches the main automaton.
		/// </summary>
		public override void ReturnDone()
		{
			eventSink.CastEvent(billReturnedEvent);
			data.QuavovelStateMachine.BillReturned();
		}

		/// <summary>
		/// Other faults here are reported to the technical server and also raised as a bill
		/// acceptor error in the main automaton.
		/// </summary>
		public override void DeviceUnavailableError(string description)
		{
			eventSink.CastEvent(errorEvent);
			data.Adapter.TechnicalServer.CashBoxError();
			data.QuavovelStateMachine.BillAcceptorError();
		}

		/// <summary>
		/// A jam takes the same path as the other faults. The description strings passed to the
		/// other handlers are neither logged nor forwarded.
		/// </summary>
		public override void BillJamError()
		{
			eventSink.CastEvent(errorEvent);
			data.Adapter.TechnicalServer.CashBoxError();
			data.QuavovelStateMachine.BillAcceptorError();
		}

		public override void HardwareError(string description)
		{
			eventSink.CastEvent(errorEvent);
			data.Adapter.TechnicalServer.CashBoxError();
			data.QuavovelStateMachine.BillAcceptorError();
		}

		public override void FailureError(string description)
		{
			eventSink.CastEvent(errorEvent);
			data.Adapter.TechnicalServer.CashBoxError();
			data.QuavovelStateMachine.BillAcceptorError();
		}
	}
}
