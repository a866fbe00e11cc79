/*
 * Parser state for a text box element. Its attributes fill the shared text box data, and nested
 * background image and font tags are announced through events. The closing tag creates the text
 * box and casts the end event.
 */
using System;
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;
using Pinicola.Visualization.Controls;

namespace Pinicola.Parsing.States
{
	internal class TextBoxState : State
	{
		private static readonly ILog log
			= LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public TextBoxState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		public override void EndTextBox()
		{
			CreateTextBox();
			eventSink.CastEvent( tagEndTextBoxEvent );
		}

		public override void BeginBackgroundImage()
		{
			eventSink.CastEvent( tagBackgroundImageEvent );
		}

		public override void BeginFont()
		{
			// The font data is cleared first so that values from an earlier font element do not
			// carry into this text box's font.
			data.Font.Clear();
			eventSink.CastEvent( tagFontEvent );
		}

		public override void AttributeName( string val )
		{
			log.Debug( "Присвоение параметра TextBox.Name" );
			data.TextBox.Name = val;
		}

		public override void AttributeX( string val )
		{
			log.Debug( "Присвоение параметра TextBox.X" );
			// Convert.ToInt32 throws FormatException or OverflowException on bad text, and these
			// are not wrapped in ParsingException here; the same holds for Y, height, width and
			// both indents.
			data.TextBox.X = Convert.ToInt32( val );
		}

		public override void AttributeY( string val )
		{
			log.Debug( "Присвоение параметра TextBox.Y" );
			data.TextBox.Y = Convert.ToInt32( val );
		}

		public override void AttributeHeight( string val )
		{
			log.Debug( "Присвоение параметра TextBox.Height" );
			data.TextBox.Height = Convert.ToInt32( val );
		}

		public override void AttributeWidth( string val )
		{
			log.Debug( "Присвоение параметра TextBox.Width" );
			data.TextBox.Width = Convert.ToInt32( val );
		}

		public override void AttributeHorizontalIndent( string val )
		{
			data.TextBox.HorizontalIndent = Convert.ToInt32( val );
		}

		public override void AttributeVerticalIndent( string val )
		{
			data.TextBox.VerticalIndent =  Convert.ToInt32( val );
		}

		public override void AttributeAlignment( string val )
		{
			// Parsing ignores case, so "left" and "LEFT" give the same member when one of that
			// name exists. An unknown name makes Enum.Parse throw ArgumentException.
			data.TextBox.Alignment = (Alignment)Enum.Parse(
				typeof( Alignment ),
				val,
				true );
		}

		public override void AttributeFile( string val )
		{
			data.TextBox.Filename = val;
		}

		public static readonly MachineEvent tagEndTextBoxEvent =
			new MachineEvent( "tagEndTextBox" );

		public static readonly MachineEvent tagBackgroundImageEvent =
			new MachineEvent( "tagBackgroundImage" );

		public static readonly MachineEvent tagFontEvent =
			new MachineEvent( "tagFont" );
	}
}
