using System;
using System.Collections;
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing
{
	/// <summary>
	/// Базовый класс автомата разбора файла интерфейса: хранит переходы и текущее состояние.
	/// </summary>
	internal abstract class StateMachineBase : IEventSink
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected IStateMachine currentState;

		/// <summary>
		/// Created here, because the states receive it in the derived constructor's body.
		/// </summary>
		protected StateMachineData data = new StateMachineData();

		protected Hashtable edges = new Hashtable();

		#region IEventSink Members

		public void CastEvent(MachineEvent e)
		{
			Hashtable targets = (Hashtable)edges[currentState];
			IStateMachine target = targets == null ? null : (IStateMachine)targets[e];
			if(target == null)
			{
				log.Error("Переход не определен: " + currentState.GetType().Name + ", " + e.Name + ".");
				throw new IllegalEdgeException("Переход не определен.");
			}
			if(log.IsDebugEnabled)
			{
				log.Debug("Переход из состояния " + currentState.GetType().Name + " в состояние " + target.GetType().Name + " по событию " + e.Name + ".");
			}
			currentState = target;
		}

		#endregion

		/// <summary>
		/// Добавляет переход.
		/// </summary>
		protected void AddEdge(IStateMachine source, MachineEvent e, IStateMachine target)
		{
			Hashtable targets = (Hashtable)edges[source];
			if(targets == null)
			{
				targets = new Hashtable();
				edges.Add(source, targets);
			}
			targets.Add(e, target);
		}
	}
}
