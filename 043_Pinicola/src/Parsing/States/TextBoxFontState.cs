using System;
using System.Drawing;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Множество состояний, связанное с тегом textboxfont.
	/// </summary>
	internal class TextBoxFontState : State
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="eventSink">Интерфейс получения событий.</param>
		/// <param name="data">Структура данных парсера.</param>
		public TextBoxFontState(IEventSink eventSink,
			StateMachineData data) : base(eventSink, data)
		{}

		/// <summary>
		/// Вызывается при закрывающем теге.
		/// </summary>
		public override void EndFont()
		{
			// The font is built from the collected attributes before the end event is cast, so it
			// already exists when that event is handled.
			CreateTextBoxFont();
			eventSink.CastEvent(endTagTextBoxFontEvent);
		}

		/// <summary>
		/// Вызывается для каждого атрибута "name".
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeName( string val )
		{
			this.data.Font.Name = val;
		}

		/// <summary>
		/// Вызывается для каждого атрибута"size".
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeSize( string val )
		{
			try
			{
				// Only whole numbers in Int32 range pass. A value like "12.5" or one that
				// overflows becomes a ParsingException. Negative values are not rejected here.
				this.data.Font.Size = Convert.ToInt32( val );
			}
			catch( FormatException e )
			{
				throw new ParsingException
					( "Неправильно задано значение параметра size.", e );
			}
			catch( OverflowException e )
			{
				throw new ParsingException
					( "Неправильно задано значение параметра size.", e );
			}
		}

		/// <summary>
		/// Вызывается для каждого атрибута "color".
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeColor( string val )
		{
			Color color = Color.FromName( val );
			// FromName returns a color with every ARGB component zero for an unknown name, and
			// that is taken as a bad value.
			if( (color.A == 0) && (color.R == 0) && 
				(color.G == 0) && (color.B == 0) )
				throw new ParsingException
					( "Неправильно задан параметр color." );
			this.data.Font.Color = color;
		}

		/// <summary>
		/// Вызывается для каждого атрибута "bold".
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeBold( string val )
		{
			try
			{
				// Only "true" or "false" is accepted, in any letter case. A value like "1" or
				// "yes" raises FormatException.
				this.data.Font.IsBold = Convert.ToBoolean( val );
			}
			catch( FormatException e )
			{
				throw new ParsingException
					( "Неправильно задано значение параметра bold.", e );
			}
		}

		/// <summary>
		/// Вызывается для каждого атрибута "italic".
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeItalic( string val )
		{
			try
			{
				this.data.Font.IsItalic = Convert.ToBoolean( val );
			}
			catch( FormatException e )
			{
				throw new ParsingException
					( "Неправильно задано значение параметра italic.", e );
			}
		}

		/// <summary>
		/// Событие закрытия тега textboxfont.
		/// </summary>
		public static readonly MachineEvent endTagTextBoxFontEvent = 
			new MachineEvent("endTagTextBoxFont");
	}
}
