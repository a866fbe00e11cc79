// Параметры тега SetButtonState.
using System;
using System.Reflection;

using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние - параметры конечного автомата
	/// которые пришли с тегом SetButtonState
	/// </summary>
	internal class SetButtonStateState : State
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Конструктор. 
		/// </summary>
		/// <param name="eventSink">Интерфейс к которому необходимо приводить события.</param>
		/// <param name="data">Структура <see cref="StateMachineData"/></param>
		public SetButtonStateState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		/// <summary>
		/// Конец тега SetButtonState.
		/// </summary>
		public override void EndSetButtonState( )
		{
			// The action is built from the collected Name and Enabled values before the end event
			// is cast, so it is complete by the time the machine reacts to the end of the tag.
			CreateSetButtonStateAction();
			eventSink.CastEvent( endTagSetButtonStateEvent );
		}

		/// <summary>
		/// Параметр Name тега SetButtonState.
		/// </summary>
		/// <param name="val">
		/// Значение параметра
		/// </param>
		public override void AttributeName( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Name" );
			}
			
			data.SetButtonState.Name = val;
		}

		/// <summary>
		/// Параметр Enabled тега SetButtonState.
		/// </summary>
		/// <param name="val">
		/// Значение параметра
		/// </param>
		public override void AttributeEnabled( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Enabled" );
			}

			try
			{
				// Convert.ToBoolean accepts only "true" or "false" in any letter case, with
				// surrounding white space allowed. Values such as "1" or "yes" raise
				// FormatException, and a null value gives false.
				data.SetButtonState.Enabled = Convert.ToBoolean( val );
			}
			catch( FormatException e )
			{
				// The original FormatException is kept as the inner exception.
				throw new ParsingException( "Неправильно задано значение параметра Enabled.", e );
			}	
		}

		/// <summary>
		/// Событие конца тега SetButtonState.
		/// </summary>
		public static readonly MachineEvent endTagSetButtonStateEvent = new MachineEvent( "endTagSetButtonState" );
	}
}
