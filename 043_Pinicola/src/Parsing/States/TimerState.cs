/*
 * Parser state for a timer element: the Name and Event strings go into the shared data.Timer,
 * enabled is parsed as a boolean and timeout as an integer. The closing tag builds the timer
 * through the base CreateChronometer and then raises endTagTimer.
 */
using System;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class TimerState : State
	{
		public TimerState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{
		}

		public override void EndTimer()
		{
			this.CreateChronometer();
			eventSink.CastEvent(endTagTimerEvent);
		}

		public override void AttributeName(string val)
		{
			data.Timer.Name = val;
		}

		public override void AttributeEvent(string val)
		{
			data.Timer.EventName = val;
		}

		public override void AttributeEnabled(string val)
		{
			try {
				// Convert.ToBoolean accepts "true" or "False" case-insensitively with surrounding
				// spaces, while "1" or "yes" raise FormatException, which is reported as a bad
				// enabled attribute.
				data.Timer.IsEnabled = Convert.ToBoolean(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Атрибут enabled в Timer задан неверно.", e);
			}
		}

		public override void AttributeTimeout(string val)
		{
			try {
				data.Timer.Timeout = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Атрибут timeout в Timer задан неверно.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Атрибут timeout в Timer задан неверно.", e);
			}
		}

		public static readonly MachineEvent endTagTimerEvent = new MachineEvent("endTagTimer");
	}
}
