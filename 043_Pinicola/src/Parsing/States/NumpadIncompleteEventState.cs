/*
 * Parser state for a numpad IncompleteEvent tag: the name attribute is stored unchanged in
 * data.IncompleteEvent.Name, and the closing tag only casts endTagIncompleteEvent, creating no
 * action here.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class NumpadIncompleteEventState : State
	{
		public NumpadIncompleteEventState(IEventSink eventSink, StateMachineData data): base(eventSink, data)
		{ }

		public override void EndIncompleteEvent()
		{ 
			eventSink.CastEvent(endTagIncompleteEventEvent);
		}

		public override void AttributeName(string val)
		{ 
			data.IncompleteEvent.Name = val; 
		}

		#region MachineEvents
		public static readonly MachineEvent endTagIncompleteEventEvent = new MachineEvent("endTagIncompleteEvent");
		#endregion
	}
}
