// Параметры тега settimerstate.
using System;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние - параметры конечного автомата
	/// которые пришли с тегом SetTimerState
	/// </summary>
	internal class SetTimerStateState : State
	{
		/// <summary>
		/// Конструктор. 
		/// </summary>
		/// <param name="eventSink">Интерфейс к которому необходимо приводить события.</param>
		/// <param name="data">Структура <see cref="StateMachineData"/></param>
		public SetTimerStateState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		/// <summary>
		/// Конец тега settimerstate
		/// </summary>
		public override void EndSetTimerState()
		{
			// The action is created from the gathered Name and enabled values before the end event
			// is cast, so it exists when the machine handles the end of the tag.
			CreateSetTimerStateAction();
			eventSink.CastEvent( endTagSetTimerStateEvent );
		}

		/// <summary>
		/// Параметр имени settimerstate
		/// </summary>
		/// <param name="val">
		/// Значение параметра
		/// </param>
		public override void AttributeName( string val )
		{
			data.SetTimerState.Name = val;
		}

		/// <summary>
		/// Параметр enabled settimerstate
		/// </summary>
		/// <param name="val">
		/// Значение параметра
		/// </param>
		public override void AttributeEnabled( string val )
		{
			try
			{
				// Only "true" or "false" in any letter case pass. "1" or "on" raise
				// FormatException, and null becomes false.
				data.SetTimerState.IsEnabled = Convert.ToBoolean( val );
			}
			catch( FormatException e )
			{
				throw new ParsingException( "Неправильно задан параметр SetTimerState enabled", e );
			}
		}

		/// <summary>
		/// Событие конца тега SetTimerState
		/// </summary>
		public static readonly MachineEvent endTagSetTimerStateEvent = new MachineEvent( "endTagSetTimerState" );
	}
}
