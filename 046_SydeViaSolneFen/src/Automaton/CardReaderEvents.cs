using System.Collections;
using System.Threading;

namespace SydeVia.SolneFen.Automaton
{
	/// <summary>
	/// Событие автомата считывателя карт. Установленные события всех экземпляров собираются в
	/// общий список, который разбирает поток автомата.
	/// </summary>
	public class CardReaderEvents : AsyncEvents
	{
		private static ArrayList eventsCollector;
		// Auto-reset: each Set wakes the control thread once.
		private static AutoResetEvent signal;
		private static Mutex mutex;

		static CardReaderEvents()
		{
			eventsCollector = new ArrayList();
			signal = new AutoResetEvent(false);
			mutex = new Mutex();
		}

		public CardReaderEvents( string name ) : base( name )
		{
		}

		/// <summary>
		/// Ждет установки любого из событий.
		/// </summary>
		public static bool Wait()
		{
			return signal.WaitOne();
		}

		protected override void OnSet()
		{
			mutex.WaitOne();
			try
			{
				eventsCollector.Add(this);
				signal.Set();
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Сбрасывает установленные события и очищает список; вызывается под Lock.
		/// </summary>
		public static void Reset()
		{
			foreach(AsyncEvents ev in eventsCollector)
			{
				ev.Reset();
			}
			eventsCollector.Clear();
		}

		public static void Lock()
		{
			mutex.WaitOne();
		}

		public static void Unlock()
		{
			mutex.ReleaseMutex();
		}

		/// <summary>
		/// Список установленных событий (сам список, не копия: читать под Lock).
		/// </summary>
		public static IList ActiveEvents
		{
			get { return eventsCollector; }
		}
	}
}
