/*
 * Defines a state node that holds its outgoing and incoming transitions, optional entry and exit
 * callbacks, and a name. Edges are created by constructing transitions, which register themselves
 * into these lists. The machine then asks each active state which of its outgoing transitions an
 * event enables.
 */
using System.Collections;
using Predicate;
using System.Reflection;
using log4net;

namespace FiniteStateMachine
{
	public delegate void ActionDelegate( );
	public class BaseState 
	{
		private static readonly ILog log = LogManager.GetLogger (MethodBase.GetCurrentMethod ().DeclaringType);
		protected ArrayList outgoing;
		protected ArrayList incoming;
		protected ActionDelegate entryAction;
		protected ActionDelegate exitAction;
		protected string name;

		public BaseState( string name, ActionDelegate entryAction, ActionDelegate exitAction  )
		{
			outgoing = new ArrayList();
			incoming = new ArrayList();
			this.entryAction = entryAction;
			this.exitAction = exitAction;
			this.name = name;
		}
		public BaseState( string name ): this(name, null, null)
		{
		}
		/// <summary>
		/// The new transition is not stored here because its constructor appends itself to this
		/// state's outgoing list and the target's incoming list.
		/// </summary>
		public void AddEdge(BaseState target, BaseEvent e, ActionDelegate action)
		{
			new TriggeredTransition(this, target, e, action);
		}
		public void AddEdge(BaseState target, IPredicate guard, ActionDelegate action)
		{
			new GuardedTransition(this, target, guard, action);
		}
		/// <summary>
		/// Appends enabled transitions to the caller's list without clearing it, in the order the
		/// edges were added.
		/// </summary>
		public void ProcessEvent( BaseEvent evnt, ArrayList enabled )
		{
			foreach (BaseTransition transition in outgoing)
				if(transition.enabled(evnt))
					enabled.Add(transition);
		}
		public virtual bool IsInitial(){return false;}
		public virtual bool IsFinal(){return false;} 
		public virtual bool IsFork(){return false;}
		public virtual void EntryAction( BaseEvent evnt )
		{
			if( entryAction != null )
				entryAction();
		}
		public virtual void ExitAction( BaseEvent evnt )
		{
			if( exitAction != null )
				exitAction();
		}
		public virtual bool CanActivate()
		{
			return true;
		}
		public ArrayList IncomingTransition
		{
			get
			{
				return incoming;
			}
		}
		public ArrayList OutgoingTransition
		{
			get
			{
				return outgoing;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
		}
	}
} //FiniteStateMachine
