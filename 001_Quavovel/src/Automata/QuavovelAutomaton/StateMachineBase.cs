/*
 * Holds the main automaton's transition table: edges maps each source state to a table from event
 * to target state, AddEdge fills it, and CastEvent follows it to replace currentState.
 */
using System;
using System.Collections;
using System.Reflection;

using log4net;

namespace Quavovel.Automata.QuavovelAutomaton
{
	/// <summary>
	/// Базовый класс для автомата основной программы.
	/// </summary>
	internal abstract class StateMachineBase : IEventSink
	{

		#region IEventSink Members

		public void CastEvent(MachineEvent e)
		{
			// A state with no table, an event with no edge or a null currentState all end in a
			// NullReferenceException, which is reported as IllegalEdgeException with currentState
			// left unchanged.
			try
			{
				string stateName = currentState.GetType().Name;
				IQuavovelStateMachine newState = (IQuavovelStateMachine)((Hashtable)edges[currentState])[e];
				string newStateName = newState.GetType().Name;
				currentState = newState;
				if (log.IsDebugEnabled)
				{
					log.Debug("Переход из состояния " + stateName + " в состояние " + newStateName + " по событию " + e.Name + ".");
				}
			}
			catch (NullReferenceException)
			{
				log.Error("Переход не определен.");
				throw new IllegalEdgeException("Переход не определен.");
			}
		}

		#endregion

		/// <summary>
		/// Добавляет переход.
		/// </summary>
		protected void AddEdge(IQuavovelStateMachine source, MachineEvent e, IQuavovelStateMachine target)
		{
			Hashtable targetTable = (Hashtable)edges[source];
			if (targetTable == null)
			{
				targetTable = new Hashtable();
				edges.Add(source, targetTable);
			}
			// Adding the same event twice for one source throws ArgumentException from
			// Hashtable.Add.
			targetTable.Add(e, target);
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected IQuavovelStateMachine currentState;
		protected DataModel.StateMachineData data;
		protected Hashtable edges = new Hashtable();

		protected StateMachineBase()
		{
		}
	}
}
