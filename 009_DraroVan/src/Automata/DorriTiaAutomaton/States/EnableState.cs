/*
 * The top-level enabled state forwards bill-level requests and reports to the acceptor or stacker
 * machines held in data. Jam, stacker-full and disabled reports instead move this machine and
 * raise the matching Caster error or notice.
 */
using System.Collections;
using log4net;

namespace DraroVan.Automata.DorriTiaAutomaton.States
{
	internal class EnableState : State
	{
		public static readonly MachineEvent stackReceivedEvent = new MachineEvent( "stackReceived" );
		public static readonly MachineEvent jamInAcceptorReceivedEvent = new MachineEvent( "jamInAcceptorReceived" );
		public static readonly MachineEvent stackerFullReceivedEvent = new MachineEvent( "stackerFullReceived" );

		public EnableState( IEventSink eventSink,
							DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}

		public override void JamInAcceptorReceived()
		{
			eventSink.CastEvent( jamInAcceptorReceivedEvent );
			data.Caster.OnBillJamError( "Купюра застряла в купюроприемнике." );
		}

		public override void EscrowReceived()
		{
			data.AcceptorStateMachine.Reset();
			data.AcceptorStateMachine.EscrowReceived();
		}

		public override void EnabledReceived()
		{
			data.AcceptorStateMachine.EnabledReceived();
		}

		public override void DisabledReceived()
		{
			eventSink.CastEvent( disabledReceivedEvent );
			data.Caster.OnDisabled();
		}

		public override void Stack()
		{
			// Stack goes to the acceptor machine; in EscrowState that request comes back here as
			// StackReady.
			data.AcceptorStateMachine.Stack();
		}

		/// <summary>
		/// StackReady is what EscrowState.Stack calls back. It casts the transition first, then
		/// resets the stacker machine and tells it to stack, and that is where the device command
		/// is sent.
		/// </summary>
		public override void StackReady()
		{
			eventSink.CastEvent( stackReceivedEvent );
			data.StackerStateMachine.Reset();
			data.StackerStateMachine.Stack();
		}

		public override void Disable()
		{
			data.AcceptorStateMachine.Disable();
		}

		public override void Return()
		{
			data.AcceptorStateMachine.Return();
		}

		public override void StackerFullReceived()
		{
			eventSink.CastEvent( stackerFullReceivedEvent );
			data.Caster.OnStackerFullError( "Stacker full." );
		}
	}
}
