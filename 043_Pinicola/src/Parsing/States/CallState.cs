using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла handlers.eventhandler.call.
	/// </summary>
	internal class CallState : State
	{
		/// <summary>
		/// Класс для работы с информацией
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public CallState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagCallEvent = new MachineEvent("endTagCall");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла Interface.Screen.EventHandlers.Call.
		/// </summary>
		public override void EndCall()
		{
			// The call action is built before the end event is cast, so the state changes only
			// after the action exists.
			CreateCallAction();

			eventSink.CastEvent(endTagCallEvent);
		}

		/// <summary>
		/// Событие обработки имени обработчика события
		/// </summary>
		/// <param name="val">Имя обработчика события</param>
		public override void AttributeHandler(string val)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Присвоение параметра Call.Handler");
			}
			// The handler is stored by name only and is not looked up here.
			data.Call.HandlerName = val;
		}
		#endregion
	}
}
