/*
 * Parser state for a numbox font element. Each attribute is parsed into the shared font data, and
 * text that cannot be parsed becomes a ParsingException. The closing tag creates the font before
 * casting the end-tag event.
 */
using System;
using System.Drawing;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class NumboxFontState : State
	{
		public NumboxFontState( IEventSink eventSink, StateMachineData data ) :
			base( eventSink, data )
		{
		}

		public override void EndFont()
		{
			CreateNumboxFont();
			eventSink.CastEvent( endTagNumboxFontEvent );
		}

		public override void AttributeName( string val )
		{
			data.Font.Name = val;
		}

		public override void AttributeSize( string val )
		{
			// Size must be a whole number in Int32 range. "12" gives 12, "12pt" fails with
			// FormatException, and "99999999999" fails with OverflowException; both failures are
			// rethrown with the cause kept.
			try
			{
				data.Font.Size = Convert.ToInt32( val );
			}
			catch( FormatException ex )
			{
				throw new ParsingException( "Неправильно задано значение параметра size.", ex );
			}
			catch( OverflowException ex )
			{
				throw new ParsingException( "Неправильно задано значение параметра size.", ex );
			}
		}

		public override void AttributeColor( string val )
		{
			Color color = Color.FromName( val );

			// Color.FromName returns a color with all four channels at zero for a name it does not
			// know, so that result is rejected; "Red" passes.
			if( color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0 )
			{
				throw new ParsingException( "Неправильно задан параметр color." );
			}

			data.Font.Color = color;
		}

		public override void AttributeBold( string val )
		{
			try
			{
				data.Font.IsBold = Convert.ToBoolean( val );
			}
			catch( FormatException ex )
			{
				throw new ParsingException( "Неправильно задано значение параметра bold.", ex );
			}
		}

		public override void AttributeItalic( string val )
		{
			try
			{
				data.Font.IsItalic = Convert.ToBoolean( val );
			}
			catch( FormatException ex )
			{
				throw new ParsingException( "Неправильно задано значение параметра italic.", ex );
			}
		}

		public static readonly MachineEvent endTagNumboxFontEvent =
			new MachineEvent( "endTagNumboxFont" );
	}
}
