/*
 * Parser state inside an ActivateScreen element: the name attribute goes into the shared data, and
 * the closing tag builds the action before casting the event that moves the machine out of this
 * state.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки ActivateScreen.
	/// </summary>
	internal class ActivateScreenState : State
	{
		public ActivateScreenState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndActivateScreen()
		{
			CreateActivateScreenAction();
			eventSink.CastEvent(endTagActivateScreenEvent);
		}

		public override void AttributeName(string val)
		{
			data.ActivateScreen.ScreenName = val;
		}

		public static readonly MachineEvent endTagActivateScreenEvent = new MachineEvent("endTagActivateScreen");
	}
}
