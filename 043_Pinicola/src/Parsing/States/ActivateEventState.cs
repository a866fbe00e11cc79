/*
 * Parser state for the activate-event element. Its name attribute is written to the current
 * screen's data. The closing tag only casts the end-tag event, so nothing is built in this state.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class ActivateEventState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public ActivateEventState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndActivateEvent()
		{
			eventSink.CastEvent( endTagActivateEventEvent );
		}

		public override void AttributeName( string val )
		{
			if( log.IsDebugEnabled )
			{
				log.Debug( "Присвоение параметра ActivateEvent.Name" );
			}

			data.Screen.ActivateEventName = val;
		}

		public static readonly MachineEvent endTagActivateEventEvent =
			new MachineEvent( "endTagActivateEvent" );
	}
}
