using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Builds no action. The closing tag only leaves the state, and the name stays in
	/// data.CompleteEvent.
	/// </summary>
	internal class NumpadCompleteEventState : State
	{
		public NumpadCompleteEventState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndCompleteEvent()
		{
			eventSink.CastEvent(endTagCompleteEventEvent);
		}

		public override void AttributeName(string val)
		{
			data.CompleteEvent.Name = val;
		}

		public static readonly MachineEvent endTagCompleteEventEvent = new MachineEvent("endTagCompleteEvent");
	}
}
