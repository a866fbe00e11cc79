/*
 * Keeps a table-driven state machine. edges maps each source state to an inner Hashtable from
 * event to target, filled by AddEdge, and CastEvent looks up the current state and event to move
 * on. A subclass must set currentState and register its edges before the first event is cast.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;
using DraroVan.Automata.ConnectorAutomaton.DataModel;

namespace DraroVan.Automata.ConnectorAutomaton
{
    /// <summary>
    /// Базовков состояние автомата состояний коммуникационного канала.
    /// </summary>
	abstract class StateMachineBase : IEventSink
	{
		#region Counstructors

		protected StateMachineBase(){}

		#endregion

		#region Fields

		protected IConnectorStateMachine currentState;

		protected Hashtable edges = new Hashtable();

		protected StateMachineData data = new StateMachineData();

		#endregion

		#region Methods

		#region Public

		public void CastEvent(MachineEvent e)
		{
			try
			{
				string sourceState = currentState.GetType().Name;

				// A missing source gives a null inner table, and a missing event gives a null
				// target. Either way a NullReferenceException follows and becomes
				// IllegalStateException, and currentState is left unchanged.
				IConnectorStateMachine nextState = (IConnectorStateMachine) ((Hashtable) edges[currentState])[e];

				string targetState = nextState.GetType().Name;
				currentState = nextState;

				if (log.IsDebugEnabled)
				{
					log.Debug("Переход из состояния " + sourceState + " в состояние " + targetState + " по событию " + e.Name + ".");
				} // End if.
			}
			catch(NullReferenceException)
			{
				throw new IllegalStateException("Переход не определен.");
			} // End try catch.
		}   

		#endregion

		#region Protected Methods

		protected void AddEdge(IConnectorStateMachine source, MachineEvent e, IConnectorStateMachine target)
		{
			Hashtable edge = (Hashtable) edges[source];

			if (edge == null) 
			{
				edge = new Hashtable();

				edges.Add(source, edge);
			} // End if.
             
			// Hashtable.Add throws on a duplicate key, so each event may lead to only one target
			// per source state.
			edge.Add(e, target);
		}

		#endregion

		#endregion

		#region Logging

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion
	}
}
