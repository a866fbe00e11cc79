/*
 * Tracks the active states, seeded by states added as initial. PostEvent runs exit, transition and
 * entry actions for each active state, then repeats with a null event until no transition fires.
 */
using System;
using System.Collections;

namespace FiniteStateMachine
{
	public class StateMachine 
	{
		private ArrayList states;
		private ArrayList activeStates;
		public StateMachine()
		{
			states = new ArrayList();
			activeStates = new ArrayList();
		}
		public void Add(BaseState state)
		{
			if (state.IsInitial())
				activeStates.Add(state);
			states.Add(state);
		}
		public void PostEvent(BaseEvent e)
		{
			BaseEvent evnt = e;
			NullEvent nullEvent = new NullEvent();
			if(e == null) evnt = nullEvent;
			bool fired = false;
			// Example: with A going to B on event go, and B going to C on a true guard, posting go
			// reaches B, the next round reaches C, and a third round fires nothing.
			do
			{
				ArrayList newActiveStates = new ArrayList();
				fired = false;
				foreach (BaseState state in activeStates)
				{
					ArrayList transitions = new ArrayList();                    
					state.ProcessEvent(evnt, transitions);
					if(transitions.Count > 0)
					{
						// Each state exits once however many transitions fire, and every target
						// that can activate is entered and becomes active.
						state.ExitAction(evnt);
						foreach (BaseTransition tran in transitions)
						{
							tran.Action();
							if(tran.Target.CanActivate())
							{
								tran.Target.EntryAction(evnt);
								newActiveStates.Add(tran.Target);
							}
						}
						fired = true;
					}
					else
					{
						newActiveStates.Add(state);
					}
				}
				activeStates = newActiveStates;
				evnt = nullEvent; //последующие попытки должны запускаться без события
			}
			while(fired);
		}
		//проверка достижения завершающего состояния
		public bool Stopped()
		{
			// Only the first active state is checked.
			return (activeStates[0] as BaseState).IsFinal();
		}
		internal class NullEvent : BaseEvent
		{
			public NullEvent() : base("NullEvent")
			{
			}
		}
	}
}// FiniteStateMachine
