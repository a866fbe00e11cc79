/*
 * Parser state for a cell image element that stores only Name into the shared data.CellImage.
 * Closing it creates nothing and just raises endTagCellImage, leaving data.CellImage as set.
 */
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Класс, описывающий состояние - обработка областей изображения ячеек цифровой клавиатуры.
	/// </summary>
	internal class NumboxCellImageState : State
	{
		public NumboxCellImageState(IEventSink eventsink, StateMachineData data) : base(eventsink, data)
		{
		}

		public override void EndCellImage()
		{
			eventSink.CastEvent(endTagCellImageEvent);
		}

		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра CellImage.Name");
			data.CellImage.Name = val;
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent endTagCellImageEvent = new MachineEvent("endTagCellImage");
	}
}
