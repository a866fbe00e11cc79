using DraroVan.Automata.StackerAutomaton.DataModel;

namespace DraroVan.Automata.StackerAutomaton.States
{
    /// <summary>
    /// Состояние "Banknote is validated and is being stacked into the stacker".
    /// </summary>
	class VendValidState : State
	{
		#region Constructors

		public VendValidState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		#endregion

		#region States

		#region Methods

		/// <summary>
		/// Only a failed send does anything here. The stacker machine casts its transport error,
		/// and the top-level machine gets the driver's description behind a fixed message.
		/// </summary>
		public override void Ack()
		{
			// Передача команды "ACK".
			if (!Driver.Instance.Ack())
			{
				// Событие - ошибка передачи команды купюроприемнику.
				eventSink.CastEvent(transportCommandErrorEvent);

				// Ошибка COM-порта, ошибка записи в COM-порт по причине неполадок в бумажном тракте купюроприемника.
				data.DorriTiaStateMachine.TransportError("Ошибка передачи команды купюроприемнику.\nСообщение от купюроприемника: " + Driver.Instance.ResultDescription);
			}
		}

		#endregion

		#endregion

		#region Edges

		#region Events

		public static readonly MachineEvent stackedReceivedEvent = new MachineEvent("stackedReceived");

		#endregion

		#region Methods

		#region EventHandles

		/// <summary>
		/// Only moves the stacker machine; the top-level machine is not told from here.
		/// </summary>
		public override void StackedReceived()
		{	
			eventSink.CastEvent(stackedReceivedEvent);
		}

		#endregion

		#endregion

		#endregion
	}
}
