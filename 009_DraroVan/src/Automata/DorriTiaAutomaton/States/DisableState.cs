using DraroVan.Automata.DorriTiaAutomaton.DataModel;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
    /// <summary>
    /// Состояние "Купюроприемник выключен".
    /// </summary>
	class DisableState : State
	{
		#region Constructors

		public DisableState(IEventSink eventSink, StateMachineData data) : base(eventSink, data){}

		#endregion

		#region States

		#region Methods

		/// <summary>
		/// Sends no command; the dispatcher is told the acceptor is disabled, since that is already
		/// the current state.
		/// </summary>
		public override void Reset()
		{
			// Событие автомата - выключен.
			data.Caster.OnDisabled();
		}

		/// <summary>
		/// On success nothing changes here; the move to the enabled state waits for the device's
		/// enabled status. A failed send leads to the error state and is reported to the dispatcher
		/// as device unavailable.
		/// </summary>
		public override void AcceptBill()
		{
			if (!Driver.Instance.Enable())
			{
				// Событие - ошибка передачи команды купюроприемнику.
				eventSink.CastEvent(transportCommandErrorEvent);

				// Посылка диспетчеру события - ошибка записи в COM-порт по причине неполадок в бумажном тракте купюроприемника.
				data.Caster.OnDeviceUnavailableError("Ошибка передачи команды купюроприемнику.\nСообщение от драйвера: " + Driver.Instance.ResultDescription);

			}
		}

		#endregion

		#endregion

		#region Edges

		#region Events

		public static readonly MachineEvent enabledReceivedEvent = new MachineEvent("enabledReceived");
		public static readonly MachineEvent escrowReceivedEvent = new MachineEvent("escrowReceived");

		#endregion

		#region Methods

		#region EventHandles

		public override void EnabledReceived()
		{
			eventSink.CastEvent(enabledReceivedEvent);

			// Событие - автомат включен.
			data.Caster.OnEnabled();
		}

		/// <summary>
		/// Escrow while disabled moves the top-level machine to the enabled state first. The
		/// acceptor machine is reset before it is handed the escrow.
		/// </summary>
		public override void EscrowReceived()
		{
			eventSink.CastEvent(escrowReceivedEvent);

			// Событие - режим эскроу у автомата купюроприемника.
			data.AcceptorStateMachine.Reset();
			data.AcceptorStateMachine.EscrowReceived();
		}

		#endregion

		#endregion

		#endregion
	}
}
