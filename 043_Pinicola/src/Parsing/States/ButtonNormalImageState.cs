using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла interface.screen.button.normalimage.
	/// </summary>
	internal class ButtonNormalImageState : State
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Only the name attribute is handled in this state. Other attributes go to the base State
		/// members.
		/// </summary>
		public ButtonNormalImageState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagNormalImageEvent = new MachineEvent("endTagNormalImage");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла interface.screen.button.normalimage.
		/// </summary>
		public override void EndNormalImage()
		{
			// Ending the tag creates nothing here. The name stays in data.NormalImage.
			eventSink.CastEvent(endTagNormalImageEvent);
		}

		/// <summary>
		/// Событие обработки имени изображения.
		/// </summary>
		/// <param name="val">Имя изображения.</param>
		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра NormalImage.Name");
			data.NormalImage.Name = val;
		}
		#endregion
	}
}
