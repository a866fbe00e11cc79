/*
 * Parser state for the numpad background image element. The name attribute goes into the shared
 * data. The closing tag only casts the end-tag event, so no image is created in this state.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class NumpadBackgroundImageState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public NumpadBackgroundImageState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndBackgroundImage()
		{
			eventSink.CastEvent( endTagBackgroundImageEvent );
		}

		public override void AttributeName( string val )
		{
			log.Debug( "Присвоение параметра BackgroundImage.Name" );
			data.BackgroundImage.Name = val;
		}

		public static readonly MachineEvent endTagBackgroundImageEvent =
			new MachineEvent( "endTagBackgroundImage" );
	}
}
