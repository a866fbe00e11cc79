/*
 * Parser state inside a numpad click-event element. The name attribute goes to the shared
 * click-event data, and the end tag casts the closing event.
 */
using System;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States {
	using EventSink = IEventSink;

	internal class NumpadClickEventState : State {
		public static readonly MachineEvent endTagClickEventEvent = new MachineEvent("endTagClickEvent");
		public NumpadClickEventState(EventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public override void EndClickEvent() {
			eventSink.CastEvent(endTagClickEventEvent);
		}

		public override void AttributeName(String val) {
			data.ClickEvent.Name = val;
		}
	}
}
