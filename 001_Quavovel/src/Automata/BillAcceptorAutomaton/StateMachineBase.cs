using System;
using System.Collections;
using System.Reflection;
using log4net;
using Quavovel.Automata.BillAcceptorAutomaton.DataModel;

namespace Quavovel.Automata.BillAcceptorAutomaton
{
	/// <summary>
	/// Абстрактный класс конечного автомата.
	/// </summary>
	internal abstract class StateMachineBase : IEventSink
	{
		/// <summary>
		/// Logger of the base class, so transitions from all derived machines share one logger
		/// name.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Текущее состояние машины.
		/// </summary>
		protected IBillAcceptorStateMachine currentState;

		/// <summary>
		/// Граф переходов.
		/// </summary>
		protected Hashtable edges = new Hashtable();

		/// <summary>
		/// Данные автомата.
		/// </summary>
		protected StateMachineData data;

		protected StateMachineBase() {}

		/// <summary>
		/// Вычисляет переход в новое состояние по событию. Производится вычисление
		/// очередного состояния автомата. Если для события не существует перехода,
		/// то генерируется исключение IllegalEdgeException.
		/// </summary>
		/// <param name="e">Событие.</param>
		public void CastEvent( MachineEvent e )
		{
			try
			{
				string oldStateName = currentState.GetType().Name;
				IBillAcceptorStateMachine nextState = ( IBillAcceptorStateMachine ) ( ( Hashtable ) edges[ currentState ] )[ e ];
				string newStateName = nextState.GetType().Name;
				currentState = nextState;
				if ( log.IsDebugEnabled )
					log.Debug( "Переход из состояния " + oldStateName + " в состояние " + newStateName +
						" по событию " + e.Name + "." );
			}
			catch ( NullReferenceException )
			{
				throw new IllegalEdgeException( "Переход не определен." );
			}
		}

		/// <summary>
		/// Adding the same source and event pair twice throws ArgumentException from Hashtable.Add.
		/// States and events are keys, so their Equals and GetHashCode define identity.
		/// </summary>
		protected void AddEdge(
			IBillAcceptorStateMachine source,
			MachineEvent e, IBillAcceptorStateMachine target )
		{
			Hashtable ht = ( Hashtable ) edges[ source ];
			if ( ht == null )
			{
				ht = new Hashtable();
				edges.Add( source, ht );
			}

			ht.Add( e, target );
		}
	}
}
