/*
 * Parser state inside an Add element: the variable and value attributes go into the shared data,
 * and the closing tag builds the action first, then casts the event that leaves the state.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки Add.
	/// </summary>
	internal class AddState : State
	{
		public AddState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndAdd()
		{
			CreateAddAction();
			eventSink.CastEvent(endTagAddEvent);
		}

		public override void AttributeVariable(string val)
		{
			data.Add.Variable = val;
		}

		public override void AttributeValue(string val)
		{
			data.Add.Value = val;
		}

		public static readonly MachineEvent endTagAddEvent = new MachineEvent("endTagAdd");
	}
}
