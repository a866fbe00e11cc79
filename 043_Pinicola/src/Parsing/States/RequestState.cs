// Параметры тега Request.
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние - параметры конечного автомата
	/// которые пришли с тегом Request
	/// </summary>
	internal class RequestState : State
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Конструктор. 
		/// </summary>
		/// <param name="eventSink">Интерфейс к которому необходимо приводить события.</param>
		/// <param name="data">Структура <see cref="StateMachineData"/></param>
		public RequestState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data )
		{
		}

		/// <summary>
		/// Конец тега запроса.
		/// </summary>
		public override void EndRequest()
		{
			// The request action is created from Type, Parameters and both event names before the
			// end event is cast, so it exists when the machine handles the end of the tag.
			CreateRequestAction();
			eventSink.CastEvent( endTagRequestEvent );
		}

		/// <summary>
		/// Параметр Type запроса.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeType( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Request.Type" );
			}

			// The request type is stored as plain text. It is not checked against any list at this
			// point.
			data.Request.Type = val;
		}

		/// <summary>
		/// Параметр Parameters запроса.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeParameters( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Request.Parameters" );
			}

			// The parameters string is kept whole. Any splitting or parsing of it is not done in
			// this state.
			data.Request.Parameters = val;
		}

		/// <summary>
		/// Параметр SuccessEvent запроса.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeSuccessEvent( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Request.SuccessEvent" );
			}

			// Only the name of the event is stored here. Whether an event with this name exists is
			// not checked while parsing.
			data.Request.SuccessEvent = val;
		}

		/// <summary>
		/// Параметр failevent запроса.
		/// </summary>
		/// <param name="val">Значение параметра</param>
		public override void AttributeFailureEvent( string val )
		{
			if( log.IsDebugEnabled ) 
			{
				log.Debug( "Присвоение параметра Request.FailureEvent" );
			}

			// The failure event name is likewise stored unchecked.
			data.Request.FailureEvent = val;
		}

		/// <summary>
		/// Событие конца тега request
		/// </summary>
		public static readonly MachineEvent endTagRequestEvent = new MachineEvent( "endTagRequest" );
	}
}
