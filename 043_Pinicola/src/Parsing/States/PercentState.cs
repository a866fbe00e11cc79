/*
 * Parser state for a percent node: it collects the variable and value attributes into the shared
 * parse data and turns them into an action when the closing tag arrives.
 */
using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла date.time.percent.
	/// </summary>
	internal class PercentState : State
	{
		public PercentState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagPercentEvent = new MachineEvent("endTagPercent");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла date.time.percent.
		/// </summary>
		public override void EndPercent()
		{
			// The action is built from the Variable and Value fields set earlier, so it has to be
			// created before the end event is cast.
			CreatePercentAction();

			eventSink.CastEvent(endTagPercentEvent);
		}

		public override void AttributeVariable(string val)
		{
			data.Percent.Variable = val;
		}

		public override void AttributeValue(string val)
		{
			data.Percent.Value = val;
		}
		#endregion
	}
}
