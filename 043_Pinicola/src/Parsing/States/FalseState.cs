/*
 * Parser state inside a False tag: a nested Call tag resets data.Call and casts tagCall, and the
 * closing tag casts endTagFalse without building any action.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class FalseState : State
	{
		public FalseState(IEventSink eventSink, StateMachineData data): base(eventSink, data)
		{ }

		public override void EndFalse()
		{ 
			eventSink.CastEvent(endTagFalseEvent);
		}

		public override void BeginCall()
		{ 
			data.Call.Clear();
			eventSink.CastEvent(tagCallEvent);
		}

		#region MachineEvents
		public static readonly MachineEvent endTagFalseEvent = new MachineEvent("endTagFalse");
		public static readonly MachineEvent tagCallEvent = new MachineEvent("tagCall");
		#endregion
	}
}
