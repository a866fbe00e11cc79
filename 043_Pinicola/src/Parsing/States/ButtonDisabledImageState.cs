using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Множество состояний, связанное с тегом DisabledImage.
	/// </summary>
	internal class ButtonDisabledImageState : State
	{
		#region Конструкторы

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="eventSink">Интерфейс получения событий.</param>
		/// <param name="data">Данные конечного автомата парсера.</param>
		public ButtonDisabledImageState(
			IEventSink eventSink, 
			StateMachineData data) : base(eventSink, data) 
		{ }

		#endregion

		#region Переопределение абстрактных методов

		/// <summary>
		/// Вызывается при получении закрывающего тега </menudisabledimage>
		/// </summary>
		public override void EndDisabledImage()
		{
			// Only the end event is cast. The image name stays in the shared parser data.
			eventSink.CastEvent(endTagDisabledImageEvent);
		}

		/// <summary>
		/// Вызывается для всех атрибутов name.
		/// </summary>
		/// <param name="val">Значение атрибута.</param>
		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра DisabledImage.Name");
			// A repeated name attribute replaces the earlier value, and the name itself is not
			// checked.
			this.data.DisabledImage.Name = val;
		}

		#endregion

		#region Закрытые объекты

		/// <summary>
		/// One logger per class, named after the declaring type and shared by all instances.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger
			(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Открытые поля

		/// <summary>
		/// Событие закрытия тега.
		/// </summary>
		public static readonly MachineEvent endTagDisabledImageEvent = 
			new MachineEvent("endTagDisabledImage");

		#endregion
	}
}
