using DraroVan.Automata.AcceptorAutomaton.DataModel;

namespace DraroVan.Automata.AcceptorAutomaton.States
{
    /// <summary>
    /// Состояние "Перемещение банкноты в уложку".
    /// </summary>
	class StackingState : State
	{
		#region Constructors

		/// <summary>
		/// Overrides nothing, so every input in this state gets the base State behaviour.
		/// </summary>
		public StackingState(IEventSink eventSink, StateMachineData data) : base (eventSink, data) {}

		#endregion
	}
}
