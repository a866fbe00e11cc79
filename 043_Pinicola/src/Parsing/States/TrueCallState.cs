/*
 * Parser state for a call element. The handler attribute is stored in the shared call data, and
 * the closing tag builds the action and then casts the end event.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class TrueCallState : State
	{
		public TrueCallState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		public override void EndCall()
		{
			CreateTrueCallAction();
			eventSink.CastEvent( endTagTrueCallEvent );
		}

		public override void AttributeHandler( string val )
		{
			data.Call.HandlerName = val;
		}

		public static readonly MachineEvent endTagTrueCallEvent =
			new MachineEvent( "endTagTrueCall" );
	}
}
