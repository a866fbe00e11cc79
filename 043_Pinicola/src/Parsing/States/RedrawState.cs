/*
 * Parser state for a Redraw tag: the name attribute is copied into data.Redraw.Name, and the
 * closing tag calls CreateRedrawAction before casting endTagRedraw to the sink.
 */
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;
using log4net;

namespace Pinicola.Parsing.States
{
	internal class RedrawState : State
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public RedrawState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		public override void EndRedraw()
		{
			CreateRedrawAction();
			eventSink.CastEvent(endTagRedrawEvent);
		}

		#region MachineEvents

		public static readonly MachineEvent endTagRedrawEvent = new MachineEvent("endTagRedraw");

		#endregion

		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра Name");
			// The value is stored exactly as given, with no parsing or validation.
			data.Redraw.Name = val;
		}
	}
}
