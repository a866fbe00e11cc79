using System.Collections;
using log4net;

namespace DraroVan.Automata.AcceptorAutomaton.States
{
	internal class EscrowState : State
	{

		public static readonly MachineEvent enabledReceivedEvent = new MachineEvent( "enabledReceived" );
		public static readonly MachineEvent stackReceivedEvent = new MachineEvent( "stackReceived" );

		public EscrowState( IEventSink eventSink,
							DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}

		/// <summary>
		/// If sending fails, the machine moves on transportCommandErrorEvent before the error is
		/// raised, so handlers already see the new state.
		/// </summary>
		public override void Return()
		{
			if( !Driver.Instance.Return() )
			{
				eventSink.CastEvent( transportCommandErrorEvent );
				data.Caster.OnDeviceUnavailableError( "Ошибка передачи команды купюроприемнику." +
														"\nСообщение от драйвера: " + Driver.Instance.ResultDescription );
			}
		}

		/// <summary>
		/// The device is enabled again after Return: the note is back in the inlet.
		/// </summary>
		public override void EnabledReceived()
		{
			eventSink.CastEvent( enabledReceivedEvent );
			data.Caster.OnReturnDone();
		}

		public override void Stack()
		{
			// No device command is sent here. The request goes back to DorriTiaStateMachine, which
			// passes it to the stacker machine.
			data.DorriTiaStateMachine.StackReady();
		}
	}
}
