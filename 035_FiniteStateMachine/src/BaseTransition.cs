/*
 * Abstract edge between two states with an optional action, where subclasses decide when it is
 * enabled.
 */
using System;

namespace FiniteStateMachine
{
	internal abstract class BaseTransition
	{
		private BaseState	source;
		private BaseState	target;
		private ActionDelegate	action;
		public abstract bool enabled( BaseEvent evnt );
		public BaseTransition( BaseState source, BaseState target, ActionDelegate action ) 
		{
			this.source = source;
			this.target = target;
			this.action = action;
			// This self-registration is what links the edge into both states, and a null source or
			// target throws here.
			target.IncomingTransition.Add(this);
			source.OutgoingTransition.Add(this);
		}
		public virtual void Action( )
		{
			if( action != null ) action( );
		}
		public BaseState Target
		{
			get
			{
				return target;
			}
		}
		public BaseState Source
		{
			get
			{
				return source;
			}
		}
	}
}
