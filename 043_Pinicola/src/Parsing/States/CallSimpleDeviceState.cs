/*
 * Parser state for a CallSimpleDevice tag. Each attribute handler logs at debug level and copies
 * its raw string into the matching field of data.CallSimpleDevice. The closing tag calls
 * CreateCallSimpleDeviceAction, then casts endTagCallSimpleDevice.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States
{
	internal class CallSimpleDeviceState : State
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public CallSimpleDeviceState(IEventSink eventSink, StateMachineData data): base(eventSink, data)
		{ }

		public override void EndCallSimpleDevice()
		{ 
			// The action is created while data.CallSimpleDevice still holds the values set by the
			// attribute handlers below, and only afterwards is the end event passed to the sink.
			CreateCallSimpleDeviceAction();
			eventSink.CastEvent(endTagCallSimpleDeviceEvent);
		}

		public override void AttributeName(string val)
		{ 
			// The IsDebugEnabled check skips building the Debug call when debug logging is off.
			if(log.IsDebugEnabled) 
			{
				log.Debug("Присвоение параметра CallSimpleDevice.Name");
			}
			data.CallSimpleDevice.Name = val; 
		}

		public override void AttributeParameters(string val)
		{ 
			if(log.IsDebugEnabled) 
			{
				log.Debug("Присвоение параметра CallSimpleDevice.Parameters");
			}
			data.CallSimpleDevice.Parameters = val; 
		}
		
		public override void AttributeSuccessEvent(string val)
		{
			if(log.IsDebugEnabled) 
			{
				log.Debug("Присвоение параметра CallSimpleDevice.SuccessEvent");
			}
			data.CallSimpleDevice.SuccessEvent = val;
		}

		public override void AttributeFailureEvent(string val)
		{
			if(log.IsDebugEnabled) 
			{
				log.Debug("Присвоение параметра CallSimpleDevice.FailureEvent");
			}
			data.CallSimpleDevice.FailureEvent = val;
		}

		#region MachineEvents
		public static readonly MachineEvent endTagCallSimpleDeviceEvent = new MachineEvent("endTagCallSimpleDevice");
		#endregion
	}
}
