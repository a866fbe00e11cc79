using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла interface.screen.numpad.disabledimage.
	/// </summary>
	internal class NumpadDisabledImageState : State
	{
	    /// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Only the name attribute is handled in this state. Other attributes go to the base State
        /// members.
        /// </summary>
        public NumpadDisabledImageState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagDisabledImageEvent = new MachineEvent("endTagDisabledImage");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла interface.screen.numpad.disabledimage.
		/// </summary>
		public override void EndDisabledImage()
		{
			// Ending the tag creates nothing here. The name stays in data.DisabledImage.
			eventSink.CastEvent(endTagDisabledImageEvent);
		}

		/// <summary>
		/// Событие обработки имени изображения.
		/// </summary>
		/// <param name="val">Имя изображения.</param>
		public override void AttributeName(string val)
		{
		    log.Debug("Присвоение параметра DisabledImage.Name");
			data.DisabledImage.Name = val;
		}
		#endregion
	}
}
