/*
 * Handles the bill acceptor being disabled in this state: it casts the disabled event, tells the
 * main automaton the bill acceptor is finished, then reports the cash box closed to the
 * dispatcher.
 */
using log4net;
using Quavovel.Automata.BillAcceptorAutomaton;
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;
using Quavovel.Automata.BillAcceptorAutomaton.States;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	internal class StackerOpenState : State
	{
		#region Static fields (events)
		public static readonly MachineEvent disabledEvent = new MachineEvent("disabled");
		#endregion

		public StackerOpenState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		#region State members
		public override void Disabled()
		{
			// The transition event is cast before the main automaton and the dispatcher are
			// notified.
			eventSink.CastEvent(disabledEvent);

			// Сообщаем КА, что работа с БЯ завершена
			data.QuavovelStateMachine.BillAcceptorResolved();

			// Сообщаем диспетчеру о закрытии денежного ящика
			ReportCashBoxClosed();
		}
		#endregion
	}
}
