using System.Threading;
using System.Collections;

using FiniteStateMachine;
using SydeVia.SolneFen.Automaton;

namespace GprsConnector.Automaton
{
	/// <summary>
	/// Класс события, обрабатываемого связанных с управлением коннектором ..
	/// </summary>
	public class ConnectorEvents:AsyncEvents
	{
		/// <summary>
		/// Коллекция сигналных событий для всех экземпляров класса.
		/// </summary>
		private static ArrayList eventsCollector;
		/// <summary>
		/// События.
		/// </summary>
		private static AutoResetEvent signal;
  /// <summary>
		/// Обеспечивает доступ через потоки, для коллекции сигнальных событий .
		/// </summary>
		private static  Mutex mutex;

		/// <summary>
		/// Cтатический конструктор класса.
		/// </summary>
		static ConnectorEvents()
		{
			eventsCollector = new ArrayList();
			// Auto-reset, so each Set releases one waiter of the static Wait, and the handle then
			// closes again.
			signal = new AutoResetEvent(false);
			mutex = new Mutex();
		}
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="name"></param>
		public ConnectorEvents(string name):base(name)
		{
		}
/// <summary>
/// Начинает ожидание сигнала установленного события.
/// </summary>
/// <returns></returns>
		public static bool Wait()
		{
   // Wakes when any instance is set, not a particular one. ActiveEvents tells which ones were set.
   return signal.WaitOne();
		}
/// <summary>
/// Начинает ожидание сигнала установленного события, указывающего период ожидания в милисекундах.
/// </summary>
/// <param name="millisecondsTimeout"> период ожидания в милисекундах.</param>
/// <returns></returns>
		public static bool Wait(int millisecondsTimeout)
		{
   return signal.WaitOne(millisecondsTimeout,false);
		}
/// <summary>
/// Добавляет в коллекцию cигнальных событий  и устанавливает сигнал для первого ожидающего потока.
/// </summary>
		override protected void OnSet()
		{
  
   // Runs after the instance flag and handle are set. The mutex keeps the list in step with Lock
   // holders.
   mutex.WaitOne();
   try
   {
    // An event set twice before Reset appears twice in the list.
    eventsCollector.Add(this);       
		   signal.Set();    
   }
   finally
   {
    mutex.ReleaseMutex();
   }   
	
		}
/// <summary>
/// Сбрасывает сигнальное состояние для всех экземпляров класса ConnectorEvent, 
/// находящихся в сигнальном состоянии.  Очищает коллекцию экземпляров класса.
/// </summary>
		public static void Reset()
		{
			// If OnSet adds an event during this loop, the enumeration throws, so hold Lock around
			// this call.
			foreach(AsyncEvents ev in eventsCollector)
			{
				ev.Reset();
			}
		 eventsCollector.Clear();
		}
/// <summary>
/// Захватывает объект (mutex).
/// </summary>
		public static void Lock()
		{
		 // A Mutex belongs to the thread that took it, so Unlock must run on the same thread as
		 // Lock.
		 mutex.WaitOne();
		}
/// <summary>
/// Освобождает объект (mutex).
/// </summary>
		public static void Unlock()
		{
		 mutex.ReleaseMutex();
		}
/// <summary>
/// Cбрасывает сигнальное состояние  события и удаляет его из коллекции сигнальных состояний.
/// </summary>
/// <param name="ev">Экземпляр ConnectorEvents объекта</param>
		private void Remove(AsyncEvents ev)
		{
			ev.Reset();
			eventsCollector.Remove(ev);
		}
  
  /// <summary>
		/// Collection of active events.
		/// </summary>
		public static IList ActiveEvents
		{
			get
			{
         // Returns the live list rather than a copy, so read it only while holding Lock.
         return eventsCollector;
			}
		}
	}
}
