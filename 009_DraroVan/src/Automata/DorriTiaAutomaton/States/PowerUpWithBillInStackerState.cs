/*
 * Same handlers as PowerUpState, for power-up with a note in the stacker. Reset sends the device
 * reset, and a disabled report moves the machine and raises OnDisabled.
 */
using log4net;

using DraroVan.Automata.DorriTiaAutomaton.States;
using DraroVan.Automata;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
	internal class PowerUpWithBillInStackerState : State
	{
		public PowerUpWithBillInStackerState( IEventSink eventSink,
											  DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}

		public override void Reset()
		{
			// On a failed send, the driver's ResultDescription goes into the error text.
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
	}
}
