/*
 * Parser state inside a Script element: the file attribute goes into the shared data, and the
 * closing tag calls CreateScript before casting the event that leaves the state.
 */
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние парсера для разметки Script: файл сценария.
	/// </summary>
	internal class ScriptState : State
	{
		public ScriptState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{ }

		public override void EndScript()
		{
			CreateScript();
			eventSink.CastEvent(endTagScriptEvent);
		}

		public override void AttributeFile(string val)
		{
			data.Script.File = val;
		}

		public static readonly MachineEvent endTagScriptEvent = new MachineEvent("endTagScript");
	}
}
