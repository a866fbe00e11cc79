/*
 * Starting state of the stacker machine. Stack sends the stack command to the device, and each
 * later device report (vend valid, jam, full, open) only casts its own transition, with no Caster
 * event raised here.
 */
using log4net;

namespace DraroVan.Automata.StackerAutomaton.States
{
	internal class InitialState : State
	{
		public static readonly MachineEvent vendValidReceivedEvent = new MachineEvent( "vendValidReceived" );
		public static readonly MachineEvent jamInStackerEvent = new MachineEvent( "jamInStacker" );
		public static readonly MachineEvent stackerFullEvent = new MachineEvent( "stackerFull" );
		public static readonly MachineEvent stackerOpenEvent = new MachineEvent( "stackerOpen" );

		public InitialState( IEventSink eventSink,
							 DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}

		public override void Stack()
		{
			// A failed send moves this machine on transportCommandErrorEvent. The error is then
			// reported through DorriTiaStateMachine.TransportError rather than directly through
			// the Caster.
			if( !Driver.Instance.Stack() )
			{
				eventSink.CastEvent( transportCommandErrorEvent );
				data.DorriTiaStateMachine.TransportError( "Ошибка передачи команды купюроприемнику." +
															"\nСообщение от купюроприемника " + Driver.Instance.ResultDescription );
			}
		}

		/// <summary>
		/// Only the transition is cast; no Caster event and no OnStackDone call is made in this
		/// state.
		/// </summary>
		public override void VendValidReceived()
		{
			eventSink.CastEvent( vendValidReceivedEvent );
		}

		/// <summary>
		/// Jam, full and open are separate events, so each needs its own edge from this state.
		/// </summary>
		public override void JamInStackerReceived()
		{
			eventSink.CastEvent( jamInStackerEvent );
		}

		public override void StackerFullReceived()
		{
			eventSink.CastEvent( stackerFullEvent );
		}

		public override void StackerOpenReceived()
		{
			eventSink.CastEvent( stackerOpenEvent );
		}
	}
}
