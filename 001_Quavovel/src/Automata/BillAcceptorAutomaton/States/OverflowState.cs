/*
 * Overrides only the stacker-opened callback of a full stacker: it casts stackerOpen and asks the
 * main automaton to run collection.
 */
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	internal class OverflowState : State
	{
		public static readonly MachineEvent stackerOpenEvent = new MachineEvent("stackerOpen");

		public OverflowState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void StackerOpenError()
		{
			eventSink.CastEvent(stackerOpenEvent);
			data.QuavovelStateMachine.Collect();
		}
	}
}
