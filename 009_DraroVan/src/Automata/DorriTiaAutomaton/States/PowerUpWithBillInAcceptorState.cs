/*
 * Power-up state entered with a note in the acceptor. Reset sends the device reset, a disabled
 * report raises OnDisabled, and a jam report raises a bill-jam error, each after casting its
 * transition.
 */
using log4net;

using DraroVan.Automata.DorriTiaAutomaton.States;
using DraroVan.Automata;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
	internal class PowerUpWithBillInAcceptorState : State
	{
		/// <summary>
		/// This is separate from EnableState's jamInAcceptorReceivedEvent, so the power-up jam uses
		/// its own edge.
		/// </summary>
		public static readonly MachineEvent jamInAcceptorEvent = new MachineEvent( "jamInAcceptor" );

		public PowerUpWithBillInAcceptorState( IEventSink eventSink,
											   DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}

		public override void Reset()
		{
			if( !Driver.Instance.Reset() )
			{
				eventSink.CastEvent( transportCommandErrorEvent );
				data.Caster.OnDeviceUnavailableError( "Ошибка передачи команды купюроприемнику." +
														"\nСообщение от драйвера: " + Driver.Instance.ResultDescription );
			}
		}

		public override void DisabledReceived()
		{
			eventSink.CastEvent( disabledReceivedEvent );
			data.Caster.OnDisabled();
		}

		public override void JamInAcceptorReceived()
		{
			eventSink.CastEvent( jamInAcceptorEvent );
			data.Caster.OnBillJamError( "Купюра застряла в купюроприемнике." );
		}
	}
}
