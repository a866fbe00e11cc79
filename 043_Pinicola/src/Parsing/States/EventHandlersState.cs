using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла interface.screen.eventhandlers.
	/// </summary>
	internal class EventHandlersState : State
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public EventHandlersState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent tagHandlerEvent = new MachineEvent("tagHandler"); 
		public static readonly MachineEvent endTagEventHandlersEvent = new MachineEvent("endTagEventHandlers");

		#region Overriding parent members
		/// <summary>
		/// Действия по началу обработки обработчика.
		/// </summary>
		public override void BeginHandler()
		{
			// Clearing before the event keeps fields of the previous handler from carrying over
			// into this one.
			data.Handler.Clear();
			eventSink.CastEvent(tagHandlerEvent);
		}

		/// <summary>
		/// Действия по окончанию обработки узла Interface.Screen.EventHandlers.
		/// </summary>
		public override void EndEventHandlers()
		{
            eventSink.CastEvent(endTagEventHandlersEvent);
		}
		#endregion
	}
}
