/*
 * Parser state for the accept-card element. It saves the element's value attribute in the shared
 * machine data. When the element closes, it builds the accept-card action from that data and then
 * casts the end-tag event.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class AcceptCardState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public AcceptCardState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndAcceptCard()
		{
			CreateAcceptCardAction();
			eventSink.CastEvent( endTagAcceptCardEvent );
		}

		public override void AttributeValue( string val )
		{
			if( log.IsDebugEnabled )
			{
				log.Debug( "Присвоение параметра AcceptCard.Value" );
			}

			data.AcceptCard.Value = val;
		}

		public static readonly MachineEvent endTagAcceptCardEvent =
			new MachineEvent( "endTagAcceptCard" );
	}
}
