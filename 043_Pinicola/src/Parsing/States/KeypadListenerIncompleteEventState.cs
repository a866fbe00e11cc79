using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Класс, описывающий состояния автомата, связанные с тегом
	/// incompleteevent слушателя клавиатуры.
	/// </summary>
	internal class KeypadListenerIncompleteEventState : State
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="eventSink">Интерфейс получения событий.</param>
		/// <param name="data">Структура данных парсера.</param>
		public KeypadListenerIncompleteEventState(
			IEventSink eventSink,
			StateMachineData data) : base(eventSink, data)
		{}

		/// <summary>
		/// Вызывается при обнаружении закрывающего тега
		/// </incompleteevent>
		/// </summary>
		public override void EndIncompleteEvent()
		{
			// Nothing is built here, unlike the font and end-session states. The collected name
			// stays in the shared parser data after the end event is cast.
			eventSink.CastEvent(endTagIncompleteEventEvent);
		}
	
		/// <summary>
		/// Вызывается для каждого атрибута name.
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeName(string val)
		{
			// A repeated name attribute overwrites the earlier value.
			this.data.IncompleteEvent.Name = val;
		}

		/// <summary>
		/// Событие обнаружения закрывающего тега
		/// </incompleteevent>
		/// </summary>
		public static readonly MachineEvent endTagIncompleteEventEvent = 
			new MachineEvent("endTagIncompleteEvent");
	}
}
