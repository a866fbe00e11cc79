/*
 * Parser state for the numpad normal image element. It stores the name attribute in the shared
 * data. The closing tag only casts the end-tag event and builds nothing here.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class NumpadNormalImageState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public NumpadNormalImageState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndNormalImage()
		{
			eventSink.CastEvent( endTagNormalImageEvent );
		}

		public override void AttributeName( string val )
		{
			log.Debug( "Присвоение параметра NormalImage.Name" );
			data.NormalImage.Name = val;
		}

		public static readonly MachineEvent endTagNormalImageEvent =
			new MachineEvent( "endTagNormalImage" );
	}
}
