/*
 * Parser state for a deactivate-event element. Its name attribute is written straight onto the
 * screen currently being built in the shared data, and endTagDeactivateEvent is cast when the
 * element closes. No action object is created.
 */
using log4net;
using System.Reflection;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Summary description for DeactivateEventState.
	/// </summary>
	internal class DeactivateEventState : State
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public static readonly MachineEvent endTagDeactivateEventEvent = 
			new MachineEvent("endTagDeactivateEvent");

		#region Constructors & Destructor

		public DeactivateEventState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{
		}

		#endregion

		#region States

		public override void EndDeactivateEvent()
		{
			eventSink.CastEvent(endTagDeactivateEventEvent);
		}

		public override void AttributeName(string val)
		{
			// The guard skips building the joined message string when debug logging is off.
			// Reading data.Screen.Name here needs a screen to be already set in the shared data.
			if(log.IsDebugEnabled)
				log.Debug("Присвоение параметра DeactivateEvent.Name экрану '" + data.Screen.Name +
					"': '" + val + "'.");
			data.Screen.DeactivateEventName = val;
		}

		#endregion
	}
}
