// Параметры тега NumBox.
using System;
using System.Reflection;

using log4net;
using Pinicola.Visualization.Controls;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние - параметры конечного автомата
	/// которые пришли с тегом Numbox.
	/// </summary>
	internal class NumboxState : State
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Конструктор. 
		/// </summary>
		/// <param name="eventSink">Интерфейс к которому необходимо приводить события.</param>
		/// <param name="data">Структура <see cref="StateMachineData"/></param>
		public NumboxState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}	

		/// <summary>
		/// Конец тега Numbox.
		/// </summary>
		public override void EndNumbox()
		{
			// The numeric field is created from all attributes and nested tags read so far, and
			// only then is the end event cast.
			CreateNumbox();
			eventSink.CastEvent( endTagNumboxEvent );
		}

		/// <summary>
		/// Начало тега CellImage
		/// </summary>
		public override void BeginCellImage()
		{
			// This state reads no CellImage attributes itself. It only casts the event, and the
			// state the event leads to parses the nested tag.
			eventSink.CastEvent( tagCellImageEvent );
		}

		/// <summary>
		/// Начало тега Font.
		/// </summary>
		public override void BeginFont()
		{
			// Font is handed on the same way as CellImage: the event is cast and the nested tag is
			// read elsewhere.
			eventSink.CastEvent( tagFontEvent );
		}

		/// <summary>
		/// Параметр имени числового поля.
		/// </summary>
		/// <param name="val">Значение параметра.</param>
		public override void AttributeName( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.Name" );
			}

			data.Numbox.Name = val;
		}

		/// <summary>
		/// Параметр X числового поля.
		/// </summary>
		/// <param name="val">Значение параметра.</param>
		public override void AttributeX( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.X" );
			}

			try
			{
				// Convert.ToInt32 allows a leading sign and surrounding white space, and a null
				// value gives 0. Text outside the Int32 range, such as "3000000000", raises
				// OverflowException, so that case is caught separately from FormatException.
				data.Numbox.X = Convert.ToInt32( val );	
			}
			catch( FormatException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля x.", e );
			}
			catch( OverflowException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля x.", e );
			}
		}

		/// <summary>
		/// Параметр Y числового поля.
		/// </summary>
		/// <param name="val">Значение параметра.</param>
		public override void AttributeY( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.Y" );
			}

			try
			{
				// Same conversion rules as X: an optional sign is allowed, null gives 0, and
				// out-of-range text raises OverflowException.
				data.Numbox.Y = Convert.ToInt32( val );	
			}
			catch( FormatException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля y.", e );
			}
			catch( OverflowException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля y.", e );
			}
		}

		/// <summary>
		/// Параметр высоты ячейки числового поля.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeCellHeight( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.CellHeight" );
			}
			
			try
			{
				// The height goes through the same Int32 conversion, so negative values pass this
				// step.
				data.Numbox.CellHeight = Convert.ToInt32( val );	
			}
			catch( FormatException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля height.", e );
			}
			catch( OverflowException e ) 
			{
				throw new ParsingException( "Неправильно задан параметр числового поля height.", e );
			}
		}

		/// <summary>
		/// Параметр ширины ячейки числового поля.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeCellWidth( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.CellWidth" );
			}

			try
			{
				// The width goes through the same Int32 conversion, so negative values pass this
				// step.
				data.Numbox.CellWidth = Convert.ToInt32( val );	
			}
			catch( FormatException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля width.", e );
			}
			catch( OverflowException e )
			{
				throw new ParsingException( "Неправильно задан параметр числового поля width.", e );
			}
		}

		/// <summary>
		/// Параметр переменной числового поля.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeVariable( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.Variable" );
			}

			// The variable name is stored as given, without any check at this point.
			data.Numbox.Variable = val;
		}

		/// <summary>
		/// Параметр выравнивания числового поля.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeAlignment( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.Alignment" );
			}

			// The comparison is exact and case-sensitive. Only "left" gives left alignment;
			// "Left", an empty string, null or any other value gives right.
			if( val == "left" )
			{
				data.Numbox.Alignment = Alignment.Left;
			}
			else
			{
				data.Numbox.Alignment = Alignment.Right;
			}
		}

		/// <summary>
		/// Параметр шаблона интервала в числовом поля.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeIntervalPattern( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Numbox.IntervalPattern" );
			}

			// The pattern text is stored as given and is not checked here.
			data.Numbox.IntervalPattern = val;
		}

		/// <summary>
		/// Событие конца тега Numbox
		/// </summary>
		public static readonly MachineEvent endTagNumboxEvent = new MachineEvent( "endTagNumbox" );

		/// <summary>
		/// Событие начала тега CellImage
		/// </summary>
		public static readonly MachineEvent tagCellImageEvent = new MachineEvent( "tagCellImage" );

		/// <summary>
		/// Событие начала тега Font
		/// </summary>
		public static readonly MachineEvent tagFontEvent = new MachineEvent( "tagFont" ); 
	}
}
