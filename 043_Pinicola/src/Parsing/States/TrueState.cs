/*
 * Parser state inside a True tag, working like FalseState: a nested Call tag resets data.Call and
 * casts tagCall, and the closing tag only casts endTagTrue.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class TrueState : State
	{
		public TrueState(IEventSink eventSink, StateMachineData data): base(eventSink, data)
		{ }

		public override void EndTrue()
		{ 
			eventSink.CastEvent(endTagTrueEvent);
		}

		public override void BeginCall()
		{ 
			data.Call.Clear();
			eventSink.CastEvent(tagCallEvent);
		}

		#region MachineEvents
		public static readonly MachineEvent endTagTrueEvent = new MachineEvent("endTagTrue");
		public static readonly MachineEvent tagCallEvent = new MachineEvent("tagCall");
		#endregion
	}
}
