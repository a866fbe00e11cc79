/*
 * Edge enabled when the offered event's name equals its own event's name, so distinct instances
 * with equal names match.
 */
namespace FiniteStateMachine
{
	///Событийный переход
	internal class TriggeredTransition : BaseTransition
	{
		private BaseEvent	eventID;
		public TriggeredTransition( BaseState source, BaseState target, BaseEvent e, ActionDelegate action ) : base(source, target, action)
		{
			eventID = e;
		}
		public override bool enabled( BaseEvent evnt ) 
		{
			return evnt.Name == eventID.Name;
		}
	}
}
