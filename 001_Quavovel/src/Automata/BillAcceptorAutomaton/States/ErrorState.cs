using Quavovel.Automata.BillAcceptorAutomaton.DataModel;

namespace Quavovel.Automata.BillAcceptorAutomaton.States
{
	/// <summary>
	/// Состояние ошибки купюроприемника: ждет, пока устройство снова сообщит о выключении.
	/// </summary>
	internal class ErrorState : State
	{
		#region Static fields (events)
		public static readonly MachineEvent disabledEvent = new MachineEvent("disabled");
		#endregion

		public ErrorState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		#region State members
		/// <summary>
		/// Выключенное устройство снова исправно: основной автомат снимает ошибку купюроприемника.
		/// </summary>
		public override void Disabled()
		{
			eventSink.CastEvent(disabledEvent);

			data.QuavovelStateMachine.BillAcceptorResolved();
		}
		#endregion
	}
}
