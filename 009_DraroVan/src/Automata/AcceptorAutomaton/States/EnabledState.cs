/*
 * Reacts to inputs while the acceptor automaton is in its enabled state. Each handler casts a
 * machine event through the event sink so the owning machine changes state, then passes statuses
 * or failures up to the top-level machine held in the shared data.
 */
using DraroVan.Automata.AcceptorAutomaton.DataModel;

namespace DraroVan.Automata.AcceptorAutomaton.States
{
    /// <summary>
    /// Состояние "Бумажный тракт разрешен".
    /// </summary>
	class EnabledState : State
	{
		#region Constructors

		public EnabledState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) { }

		#endregion

		#region States

		#region Methods

		public override void Disable()
		{
			// Driver.Disable returns false when the command fails. A transition is cast only then,
			// and the driver's ResultDescription is handed on as the error text.
			if (!Driver.Instance.Disable())
			{
				eventSink.CastEvent(transportCommandErrorEvent);
				data.DorriTiaStateMachine.TransportError(Driver.Instance.ResultDescription);
			}
		}

		public override void JamInAcceptorReceived()
		{
			eventSink.CastEvent(jamInAcceptorReceivedEvent);
		}

		public override void DisabledReceived()
		{
			eventSink.CastEvent(disabledStatusReceivedEvent);

			// Передача статуса в СМ КК.
			data.DorriTiaStateMachine.DisabledReceived();
		}

		public override void EscrowReceived()
		{
			eventSink.CastEvent(escrowReceivedEvent);

			// Denomination is read only after GetDenomination succeeds. On failure the
			// transport-error event is cast from whatever state escrowReceived has just led to.
			if (Driver.Instance.GetDenomination())
			{
				// Посылка события принятия купюры диспетчеру.
				data.Caster.OnBillAccepted(Driver.Instance.Denomination);
			}
			else
			{
				// Ошибка передачи команды на автомат купюроприемника.
				eventSink.CastEvent(transportCommandErrorEvent);
				data.DorriTiaStateMachine.TransportError(Driver.Instance.ResultDescription);
			} // End if.
		}

		#endregion

		#endregion

		#region Edges

		#region Events

		public static readonly MachineEvent escrowReceivedEvent = new MachineEvent("escrowReceived");
		public static readonly MachineEvent disabledStatusReceivedEvent = new MachineEvent("disabledStatusReceived");
		public static readonly MachineEvent jamInAcceptorReceivedEvent = new MachineEvent("jamInAcceptorReceived");

		#endregion

		#endregion
	}
}
