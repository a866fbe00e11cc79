/*
 * Parser state inside a GenKey element: the variable and length attributes are kept as text in the
 * shared data, and the closing tag builds the action before casting the event that leaves the
 * state.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки GenKey: переменная и длина ключа.
	/// </summary>
	internal class GenKeyState : State
	{
		public GenKeyState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndGenKey()
		{
			CreateGenKeyAction();
			eventSink.CastEvent(tagEndGenKeyEvent);
		}

		public override void AttributeVariable(string val)
		{
			data.GenKey.Variable = val;
		}

		public override void AttributeLength(string val)
		{
			data.GenKey.KeyLength = val;
		}

		public static readonly MachineEvent tagEndGenKeyEvent = new MachineEvent("tagEndGenKey");
	}
}
