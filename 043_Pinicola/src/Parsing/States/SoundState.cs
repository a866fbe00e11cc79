/*
 * Parser state for a sound element. The name and file attributes are stored in the shared sound
 * data. The closing tag logs, creates the sound resource from that data, and then casts the
 * end-tag event.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class SoundState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public SoundState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		public override void EndSound()
		{
			log.Debug( "Создание звука." );
			CreateSoundResource();
			eventSink.CastEvent( endTagSoundEvent );
		}

		public override void AttributeName( string val )
		{
			log.Debug( "Присвоение параметра Sound.Name" );
			data.Sound.Name = val;
		}

		public override void AttributeFile( string val )
		{
			log.Debug( "Присвоение параметра Sound.File" );
			data.Sound.File = val;
		}

		public static readonly MachineEvent endTagSoundEvent =
			new MachineEvent( "endTagSound" );
	}
}
