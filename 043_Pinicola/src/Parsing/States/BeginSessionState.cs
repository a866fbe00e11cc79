/*
 * Parser state for a begin-session tag: on its closing tag it calls CreateBeginSessionAction on
 * the shared data, then casts endTagBeginSession to the event sink.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class BeginSessionState : State
	{
		public BeginSessionState(IEventSink eventSink, StateMachineData data): base(eventSink, data)
		{ }

		public override void EndBeginSession()
		{ 
			CreateBeginSessionAction();
			eventSink.CastEvent(endTagBeginSessionEvent);
		}

		#region MachineEvents
		public static readonly MachineEvent endTagBeginSessionEvent = new MachineEvent("endTagBeginSession");
		#endregion
	}
}
