/*
 * Parser state for a call element. The handler attribute fills the shared call data, and the
 * element's end builds an action from that data before casting the end event.
 */
using System;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States {
	using EventSink = IEventSink;

	internal class FalseCallState : State {
		public static readonly MachineEvent endTagFalseCallEvent = new MachineEvent("endTagFalseCall");
		public FalseCallState(EventSink eventSink, StateMachineData data) : base(eventSink, data) {}
		public override void EndCall() {
			CreateFalseCallAction();
			eventSink.CastEvent(endTagFalseCallEvent);
		}

		public override void AttributeHandler(String val) {
			data.Call.HandlerName = val;
		}
	}
}
