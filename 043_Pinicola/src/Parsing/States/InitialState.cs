using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера, в котором начинается выделение основных секций interface'a, handlers'ov и scriptov.
	/// </summary>
	internal class InitialState : State, IStateMachine
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Only the interface tag is handled in this state.
		/// </summary>
		public InitialState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent tagInterfaceEvent = new MachineEvent("tagInterface");

		#region Overriding parent members
		/// <summary>
		/// Событие открывающего тэга interface.
		/// </summary>
		public override void BeginInterface()
		{
			// This method clears nothing. It only logs and casts tagInterfaceEvent.
			log.Debug("Очистка списка переменных.");

			eventSink.CastEvent(tagInterfaceEvent);
		}
		#endregion
	}
}
