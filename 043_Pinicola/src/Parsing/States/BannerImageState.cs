/*
 * Parser state for a banner image element. The name attribute is kept in the shared data. When the
 * element closes, a banner image is created from that data before the end-tag event is cast.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class BannerImageState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public BannerImageState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndImage()
		{
			CreateBannerImage();
			eventSink.CastEvent( endTagImageEvent );
		}

		public override void AttributeName( string val )
		{
			if( log.IsDebugEnabled )
			{
				log.Debug( "Присвоение атрибута Banner.Image.Name. Значение " + val + "."  );
			}

			data.BannerImage.Name = val;
		}

		public static readonly MachineEvent endTagImageEvent =
			new MachineEvent( "endTagImage" );
	}
}
