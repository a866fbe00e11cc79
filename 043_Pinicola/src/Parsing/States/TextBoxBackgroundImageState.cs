/*
 * Records the background image name into the shared data.BackgroundImage, and the closing tag
 * raises endTagBackgroundImage without creating anything itself. The name is stored as given and
 * logged at debug level without a check.
 */
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Описывает состояние - обработка изображения, отображаемого
	/// на фоне текста, бегущего в бегущей строке.
	/// </summary>
	internal class TextBoxBackgroundImageState : State
	{
		public TextBoxBackgroundImageState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		public override void EndBackgroundImage()
		{
			// Unlike the states that build their object on close, this one only signals the end of
			// the element.
			eventSink.CastEvent(endTagBackgroundImageEvent);
		}

		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра BackgroundImage.Name");
			data.BackgroundImage.Name = val;
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public static readonly MachineEvent endTagBackgroundImageEvent = new MachineEvent("endTagBackgroundImage");
	}
}
