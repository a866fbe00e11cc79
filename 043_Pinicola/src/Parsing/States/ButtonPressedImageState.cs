/*
 * Parser state for a button's pressed-image element. It records only the image file name in the
 * shared data. The closing tag casts the end-tag event without building anything, so nothing is
 * made from the name in this state.
 */
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// 	Обработка тегов pressed-image с различными параметрами в кнопках.
	/// </summary>
	internal class ButtonPressedImageState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public ButtonPressedImageState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndPressedImage()
		{
			eventSink.CastEvent( endTagPressedImageEvent );
		}

		public override void AttributeName( string val )
		{
			log.Debug( "Присвоение параметра PressedImage.Name" );
			data.PressedImage.Name = val;
		}

		public static readonly MachineEvent endTagPressedImageEvent =
			new MachineEvent( "endTagPressedImage" );
	}
}
