/*
 * Parser state for a print-check element: Type and Parameters are copied as raw strings into the
 * shared data.PrintCheck with no parsing or validation. The closing tag creates the print-check
 * action and then raises endTagPrintCheck.
 */
using System;
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class PrintCheckState : State
	{
		public PrintCheckState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{
		}
		
		public override void EndPrintCheck()
		{
			// Creation precedes the event, so the action uses the Type and Parameters already
			// assigned.
			CreatePrintCheckAction();
			eventSink.CastEvent(endTagPrintCheckEvent);
		}
		
		public override void AttributeType(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра PrintCheck.Type");
				
			data.PrintCheck.Type = val;
		}
		
		public override void AttributeParameters(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра PrintCheck.Parameters");
				
			data.PrintCheck.Parameters = val;
		}
		
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public static readonly MachineEvent endTagPrintCheckEvent = new MachineEvent("endTagPrintCheck");
	}
}
