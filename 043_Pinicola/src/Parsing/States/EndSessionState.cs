using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Класс, описывающии состояния автомата, связанные с тегом $end_session.
	/// </summary>
	internal class EndSessionState : State
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="eventSink">Интерфейс получения событий.</param>
		/// <param name="data">Данные модели состояний.</param>
		public EndSessionState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{}

		/// <summary>
		/// Обработчик события закрытия тега.
		/// </summary>
		public override void EndEndSession()
		{
			// The end-session action is created before the end event is cast, so it exists when
			// that event is handled.
			CreateEndSessionAction();
			eventSink.CastEvent(endTagEndSessionEvent);
		}

		/// <summary>
		/// Событие закрытия тега $end_session.
		/// </summary>
		public static readonly MachineEvent endTagEndSessionEvent = 
			new MachineEvent("endTagEndSession");
	}
}
