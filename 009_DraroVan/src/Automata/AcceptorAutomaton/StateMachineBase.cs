using System;
using System.Collections;
using log4net;

namespace DraroVan.Automata.AcceptorAutomaton
{
	/// <summary>
	/// This keeps the current state and, for each state object, a table mapping events to target
	/// states.
	/// </summary>
	internal abstract class StateMachineBase : IEventSink
	{
		private static readonly ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

		protected IAcceptorStateMachine currentState;
		protected Hashtable edges = new Hashtable();
		protected DataModel.StateMachineData data = new DataModel.StateMachineData();

		protected StateMachineBase()
		{
		}

		/// <summary>
		/// Проходит в указанное состояние.
		/// </summary>
		/// <param name="e">Событие, вызвавшее переход в указанное состояние.</param>
		public void CastEvent( MachineEvent e )
		{
			try
			{
				string sourceStateName = currentState.GetType().Name;
				// A state with no outgoing edges, or an event with no edge from the current state,
				// ends in IllegalStateException. The NullReferenceException from the lookup, or
				// from reading the new state's type, is translated into it.
				IAcceptorStateMachine nextState = (IAcceptorStateMachine) ((Hashtable) edges[currentState])[e];
				string targetStateName = nextState.GetType().Name;
				currentState = nextState;
				if( log.IsDebugEnabled )
					log.Debug( "Переход " +
								"из состояния " + sourceStateName +
								" в состояние " + targetStateName +
								" по событию " + e.Name + "." );
			}
			catch( NullReferenceException )
			{
				throw new IllegalStateException( "Переход не определен." );
			}
		}

		/// <summary>
		/// Добавляет соединительную линию, описывающие переход
		/// из состояния, в состояние при наступлении события.
		/// </summary>
		/// <param name="source">Исходное состояние.</param>
		/// <param name="e">Событие.</param>
		/// <param name="target">Целевое состояние.</param>
		protected void AddEdge( IAcceptorStateMachine source, MachineEvent e, IAcceptorStateMachine target )
		{
			Hashtable eventTable = (Hashtable) edges[source];
			if( eventTable == null )
			{
				eventTable = new Hashtable();
				edges.Add( source, eventTable );
			}
			// Hashtable.Add throws on a repeated event, so each state and event pair may have only
			// one target.
			eventTable.Add( e, target );
		}

	}
}
