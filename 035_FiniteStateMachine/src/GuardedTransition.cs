/*
 * Edge enabled whenever its guard holds, ignoring the event, so it can fire on follow-up rounds
 * that carry no event.
 */
using Predicate;

namespace FiniteStateMachine
{
	internal class GuardedTransition : BaseTransition
	{
		private IPredicate guard;
		public GuardedTransition( BaseState source, BaseState target, IPredicate expr, ActionDelegate action ) : base( source, target, action )
		{
			guard = expr;
		}
		public override bool enabled( BaseEvent e )
		{
			return guard.Ensure( );
		}
	}
}
