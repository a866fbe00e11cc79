/*
 * Parser state for the charge-card element. Its value attribute is saved in the shared machine
 * data. The closing tag first builds the charge-card action from that data and then casts the
 * end-tag event.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class ChargeCardState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public ChargeCardState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndChargeCard()
		{
			CreateChargeCardAction();
			eventSink.CastEvent( endTagChargeCardEvent );
		}

		public override void AttributeValue( string val )
		{
			if( log.IsDebugEnabled )
			{
				log.Debug( "Присвоение параметра ChargeCard.Value" );
			}

			data.ChargeCard.Value = val;
		}

		public static readonly MachineEvent endTagChargeCardEvent =
			new MachineEvent( "endTagChargeCard" );
	}
}
