using SydeVia.SolneFen.Automaton;
using FiniteStateMachine;

namespace GprsConnector.Automaton
{
	/// <summary>
	/// Класс описывает автомат, который определяет работу коннектора.
	/// </summary>
	public class ConnectorStateMachine : AsyncStateMachine
	{
/// <summary>
/// Событие открытия соединения.
/// </summary>
		public static  ConnectorEvents openEvent = new ConnectorEvents("OpenEvent");
/// <summary>
/// Событие закрытия соединения
/// </summary>
		public static  ConnectorEvents connectionClosedEvent = new ConnectorEvents("ConnectionClosedEvent");
/// <summary>
/// Событие подачи питания на модем.
/// </summary>
		public static  ConnectorEvents powerUpEvent = new ConnectorEvents("PowerUpEvent");
/// <summary>
/// Событие инициализации соединение по конфигурации индекса, возможно,  назначенного пользователем.
/// </summary>
		public static  ConnectorEvents createConnectionEvent	= new ConnectorEvents("CreateConnectionsEvent");
/// <summary>
/// Событие, сигнализирующее о потере соединения.
/// </summary>
		public static ConnectorEvents conectionLostEvent = new ConnectorEvents("ConnectionLostEvent");

		/// <summary>
		/// Static like the events above, so every machine instance shares it. Setting it adds it to
		/// the single class-wide ConnectorEvents list.
		/// </summary>
		public static ConnectorEvents connectionOpenedEvent = new ConnectorEvents("ConnectionOpenedEvent");
  public ConnectorStateMachine() :	base()
	  {
    }

		protected override bool WaitEvents() { return ConnectorEvents.Wait(); }
		protected override void LockEvents() { ConnectorEvents.Lock(); }
		protected override void UnlockEvents() { ConnectorEvents.Unlock(); }
		protected override void ResetEvents() { ConnectorEvents.Reset(); }
		protected override System.Collections.IList ActiveEvents { get { return ConnectorEvents.ActiveEvents; } }

}
}
