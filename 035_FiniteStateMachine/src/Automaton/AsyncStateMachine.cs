namespace SydeVia.SolneFen.Automaton
{
	using System;
	using System.Collections;
	using System.Threading;
	using log4net;
	using FiniteStateMachine;

	/// <summary>
	/// Feeds the events set through PostEvent to the machine on its own control thread. The events
	/// class of the machine (CardReaderEvents, ConnectorEvents) keeps the list of set events; the
	/// derived machine names it through the members at the end.
	/// </summary>
	public abstract class AsyncStateMachine : StateMachine
	{
		//---------------------------------------------------------------------

		private Thread controlThread;
		private Mutex mutex;

		//---------------------------------------------------------------------

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		//---------------------------------------------------------------------

		public AsyncStateMachine()
		{
			mutex = new Mutex();
			controlThread = new Thread(new ThreadStart(ThreadFunction));
			controlThread.Name = "AsyncStateMachineContrlThread";
			// The thread waits for events as long as the program runs; it must not keep the program
			// alive once its host has stopped.
			controlThread.IsBackground = true;
		}

		//---------------------------------------------------------------------

		private void ThreadFunction()
		{
			// Aborting this thread ends the loop and is only logged; any other exception leaves
			// the thread unhandled.
			try
			{
				if(log.IsDebugEnabled)
				{
					log.Debug("Асинхронный автомат. Запуск потока.");
				}

				Console.WriteLine("Асинхронный автомат. Запуск потока.");

				while(!Stopped())
				{
					Console.WriteLine("Ожидаем событие");
					WaitEvents();

					ArrayList eventsCopy = new ArrayList();
					LockEvents();

					try
					{
						Console.WriteLine("Copy List - " + ActiveEvents.Count.ToString());
						foreach(AsyncEvents ev in ActiveEvents)
						{
							eventsCopy.Add(ev);
						}

						// Clearing under the same lock as the copy means an event posted meanwhile
						// is neither lost nor handled twice.
						ResetEvents();
					}
					finally
					{
						UnlockEvents();
					}

					// The lock is released before events are fed to the machine, so posters are
					// not held up while handlers run.
					foreach(AsyncEvents ev in eventsCopy)
					{
						Console.WriteLine("Post Event " + ev.Name);
						base.PostEvent((BaseEvent)ev);
					}
				}
			}
			catch(ThreadAbortException)
			{
				if(log.IsDebugEnabled)
				{
					log.Debug("Асинхронный автомат. Выход из потока.");
				}

				Console.WriteLine("Асинхронный автомат. Выход из потока.");
			}
		}

		//---------------------------------------------------------------------

		public virtual void Start()
		{
			controlThread.Start();
		}

		//---------------------------------------------------------------------

		public void PostEvent(AsyncEvents ev)
		{
			// Callers posting events are serialised by this mutex, which the Mutex property also
			// exposes.
			mutex.WaitOne();

			try
			{
				ev.Set();
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		//---------------------------------------------------------------------

		public Mutex Mutex { get {return mutex;} }

		//---------------------------------------------------------------------

		// The static Wait, Lock, Unlock, Reset and ActiveEvents of the machine's events class.
		protected abstract bool WaitEvents();
		protected abstract void LockEvents();
		protected abstract void UnlockEvents();
		protected abstract void ResetEvents();
		protected abstract IList ActiveEvents { get; }

		//---------------------------------------------------------------------
	}
}
