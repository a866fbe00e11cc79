/*
 * Parser state inside an If element: the condition attribute is stored, the True and False child
 * tags each cast their own event to move into a branch state, and the closing tag builds the If
 * action before leaving.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки If: условие и ветви True и False.
	/// </summary>
	internal class IfState : State
	{
		public IfState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndIf()
		{
			CreateIfAction();
			eventSink.CastEvent(endTagIfEvent);
		}

		public override void BeginTrue()
		{
			eventSink.CastEvent(tagTrueEvent);
		}

		public override void BeginFalse()
		{
			eventSink.CastEvent(tagFalseEvent);
		}

		public override void AttributeCondition(string val)
		{
			data.If.Condition = val;
		}

		public static readonly MachineEvent endTagIfEvent = new MachineEvent("endTagIf");
		public static readonly MachineEvent tagTrueEvent = new MachineEvent("tagTrue");
		public static readonly MachineEvent tagFalseEvent = new MachineEvent("tagFalse");
	}
}
