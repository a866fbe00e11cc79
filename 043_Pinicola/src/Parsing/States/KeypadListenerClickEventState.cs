/*
 * Parser state for a click-event node inside a keypad listener: it copies the name attribute into
 * the shared parse data and, at the closing tag, casts its end event to the event sink.
 */
using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла interface.screen.keypadlistener.clickevent.
	/// </summary>
	internal class KeypadListenerClickEventState : State
	{
		public KeypadListenerClickEventState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagClickEventEvent = new MachineEvent("endTagClickEvent");

		#region Overriding parent members
		public override void EndClickEvent()
		{
			eventSink.CastEvent(endTagClickEventEvent);
		}

		public override void AttributeName(string val)
		{
			data.ClickEvent.Name = val;
		}
		#endregion
	}
}
