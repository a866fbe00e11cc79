/*
 * Drives the stacker machine's transitions. AddEdge records, per source state, a table from event
 * to target, and CastEvent swaps currentState for the target found there. States must be created
 * and edges added before any event is cast, or every cast fails.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;
using DraroVan.Automata.StackerAutomaton.DataModel;

namespace DraroVan.Automata.StackerAutomaton
{
    /// <summary>
    /// Базовковое состояние автомата состояний блока уложки.
    /// </summary>
	abstract class StateMachineBase : IEventSink
	{
		#region Counstructors

		protected StateMachineBase(){}

		#endregion

		#region Fields

		protected IStackerStateMachine currentState;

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

				// Both lookups return null when the key is absent. An unknown state or event
				// therefore surfaces as a NullReferenceException, which the catch turns into
				// IllegalStateException with a fixed message.
				IStackerStateMachine nextState = (IStackerStateMachine) ((Hashtable) edges[currentState])[e];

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

		protected void AddEdge(IStackerStateMachine source, MachineEvent e, IStackerStateMachine target)
		{
            Hashtable edge = (Hashtable)edges[source];

			if (edge == null) 
			{
				edge = new Hashtable();

				edges.Add(source, edge);
			} // End if.
             
			edge.Add(e, target);
		}

		#endregion

		#endregion

		#region Logging

		/// <summary>
		/// One static logger per declaring type, found by reflection, so debug output is tagged
		/// with this base class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion
	}
}
