/*
 * Parser state inside a keypad listener's complete-event element. Its name attribute is stored on
 * the shared complete-event data, and the end tag casts the closing event.
 */
using System;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States {
	using EventSink = IEventSink;
	
	internal class KeypadListenerCompleteEventState : State {
		public static readonly MachineEvent endTagCompleteEventEvent = new MachineEvent("endTagCompleteEvent");
		public KeypadListenerCompleteEventState(EventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void EndCompleteEvent() {
			eventSink.CastEvent(endTagCompleteEventEvent);
		}

		public override void AttributeName(String val) {
			data.CompleteEvent.Name = val;
		}
	}
}
