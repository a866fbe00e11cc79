/*
 * Runs the top-level machine's transitions from a two-level Hashtable (state to event to target
 * state) built through AddEdge. CastEvent moves currentState along it and logs each move at debug
 * level, while the states and the subclass share the data object.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;
using DraroVan.Automata.DorriTiaAutomaton.DataModel;

namespace DraroVan.Automata.DorriTiaAutomaton
{
    /// <summary>
    /// Базовковое состояние автомата верхнего уровня.
    /// </summary>
	abstract class StateMachineBase : IEventSink
	{
		#region Counstructors

		protected StateMachineBase(){}

		#endregion

		#region Fields

		protected IDorriTiaStateMachine currentState;

		protected Hashtable edges = new Hashtable();

		protected StateMachineData data = new StateMachineData();

		#endregion

		#region Methods

		#region Public

		public void CastEvent(MachineEvent e)
		{
			// Declared outside the try so the catch can name the source state in its message. It
			// stays empty if currentState is null.
			string sourceState = string.Empty;

			string targetState = string.Empty;

			try
			{
				sourceState = currentState.GetType().Name;

				// Example: with no edge for the event, the inner lookup returns null and
				// nextState.GetType throws. The message then names the source state and the event,
				// and currentState is not reassigned.
				IDorriTiaStateMachine nextState = (IDorriTiaStateMachine) ((Hashtable) edges[currentState])[e];
            
				targetState = nextState.GetType().Name;

				currentState = nextState;

				if (log.IsDebugEnabled)
				{
					log.Debug("Переход из состояния " + sourceState + " в состояние " + targetState + " по событию " + e.Name + ".");
				} // End if.
			}
			catch(NullReferenceException)
			{
				throw new IllegalStateException("Переход из состояния " + sourceState + " по событию " + e.Name + " не определен.");
			} // End try catch.
		}   

		#endregion

		#region Protected Methods

		protected void AddEdge(IDorriTiaStateMachine source, MachineEvent e, IDorriTiaStateMachine target)
		{
			Hashtable edge = (Hashtable) edges[source];

			if (edge == null) 
			{
				edge = new Hashtable();

				edges.Add(source, edge);
			} // End if.
             
			// A second edge for the same source and event throws from Hashtable.Add, so each pair
			// has exactly one target.
			edge.Add(e, target);
		}

		#endregion

		#endregion

		#region Logging

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion
	}
}
