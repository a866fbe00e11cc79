/*
 * Wraps a System.Timers.Timer with AutoReset off, so each start yields one Elapsed call on a pool
 * thread. OnElapsed moves the raise onto the parent control's synchronizer when one is set and
 * requires invoking, and Raise hands the stored event to the handlers pool.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Timers;

using log4net;

using Pinicola.Activity;
using Pinicola.Visualization.Controls;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Таймер экрана: по истечении времени ожидания один раз генерирует своё событие в потоке
	/// формы. Включение заново начинает отсчёт.
	/// </summary>
	public class Chronometer
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private delegate void ElapsedHandler();

		private string name;
		private Event chronometerEvent;
		private BaseControl parent;
		private Timer timer;

		public Chronometer(string name, bool enabled, int timeout, Event chronometerEvent)
		{
			this.name = name;
			this.chronometerEvent = chronometerEvent;

			// The interval is in milliseconds, and a value of zero or less makes the Timer
			// constructor throw ArgumentException.
			timer = new Timer(timeout);
			timer.AutoReset = false;
			timer.Elapsed += new ElapsedEventHandler(OnElapsed);
			Enabled = enabled;
		}

		public string Name
		{
			get { return name; }
		}

		public bool Enabled
		{
			get { return timer.Enabled; }
			set
			{
				// Setting false only stops; setting true after Stop restarts the full interval, so
				// a 5000 ms timer re-enabled after 3000 ms fires 5000 ms later.
				timer.Stop();
				if(value)
					timer.Start();
			}
		}

		public BaseControl Parent
		{
			set { parent = value; }
		}

		private void OnElapsed(object sender, ElapsedEventArgs e)
		{
			// Without a parent or synchronizer the event is raised directly on the timer's thread.
			ISynchronizeInvoke syncronizer = parent != null ? parent.Syncronizer : null;
			if(syncronizer != null && syncronizer.InvokeRequired)
				syncronizer.BeginInvoke(new ElapsedHandler(Raise), null);
			else
				Raise();
		}

		private void Raise()
		{
			if(log.IsDebugEnabled)
				log.Debug("Сработал таймер '" + name + "'.");
			try
			{
				// Errors are logged here instead of propagating, whether Raise runs on the timer
				// thread or through BeginInvoke.
				Manager.Instance.HandlersPool.Process(chronometerEvent);
			}
			catch(Exception e)
			{
				log.Error("Ошибка обработки события таймера '" + name + "'.", e);
			}
		}
	}
}
