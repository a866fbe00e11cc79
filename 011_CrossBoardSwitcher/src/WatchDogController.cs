using System;
using System.Threading;
using System.Reflection;
using log4net;
using CrossDrvLib;

namespace CrossBoardSwitcher
{
	/// <summary>
	/// Kontroller for watch dog timer.
	/// Reset him too.
	/// </summary>
	public class WatchDogController
	{
		protected static readonly ILog log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private WatchDogConfig config;
		private Thread controlThread;
		private CrossDrv rele;

		/// <summary>
		///	Occurs when watch dog was reseted..
		/// </summary>
		public event VoidFunc OnReset;

		/// <summary>
		/// Конструктор
		/// </summary>
		public WatchDogController(CrossDrv rele)
		{
			this.rele = rele;
			config = new WatchDogConfig();
		}

		/// <summary>
		/// Деструктор
		/// </summary>
		~WatchDogController()
		{
			rele.DisableWatchDog();
		}

		/// <summary>
		///	Initialize Watch dog timer.
		/// </summary>
		public void Initialize()
		{
			// Mode 2 is programmable and 0 is disabled, as listed on SetAutoStart.
			SetAutoStart(config.AutoStartEnabled ? 2 : 0);
			SetPcLoadingTime(config.SystemLoadTime);
			SetResetMode(config.ResetMode);
			SetWatchDogTimerInterval(config.WaitingActionTime);
		}

		/// <summary>
		///	Config.
		/// </summary>
		/// <seealso cref="WatchDogConfig"/>
		public WatchDogConfig Config
		{
			get { return config; }
			set { config = value; }
		}

		/// <summary>
		/// Start watch dog timer.
		/// </summary>
		public void Start()
		{
			Initialize();

			// When the watchdog is disabled, no thread is created, but Initialize has still
			// written the settings.
			if (config.Enabled)
			{
				controlThread = new Thread(ControlTask);
				controlThread.IsBackground = true;
				controlThread.Priority = ThreadPriority.AboveNormal;
				// The watchdog is enabled before the thread starts, so the first feed follows
				// right away.
				rele.EnableWatchDog();
				controlThread.Start();
			}
		}

		/// <summary>
		/// Stop watch dog timer.
		/// </summary>
		public void Stop()
		{
			// controlThread is null unless Start ran with Enabled set.
			if (controlThread != null)
			{
				controlThread.Abort();
				controlThread.Join();
			}

			rele.DisableWatchDog();
		}

		#region Закрытые методы

		/// <summary>
		/// Main task for watch dog controller
		/// </summary>
		private void ControlTask()
		{
            bool isExcludeException = false; 
            try
            {
                while (true)
                {
                    rele.ResetWatchDog();
                    // Handlers run on this thread between feeds. An exception in one of them
                    // restarts the controller.
                    DoFiredOnResetEvent();
                    // The timer is fed twice per WaitingActionTime, which Thread.Sleep reads as
                    // milliseconds. For example, 10000 feeds every 5000 ms. A negative value other
                    // than -1 throws and restarts the thread.
                    Thread.Sleep(config.WaitingActionTime /2);
                }
            }
            catch (ThreadAbortException)
            {
                if (log.IsDebugEnabled)
                    log.Debug("Поток watchdog остановлен");
                isExcludeException = true;
                rele.DisableWatchDog();
            }
            catch (Exception ex)
            {
                isExcludeException = false;
                log.Error("Ошибка приработе сторожевого устройства", ex);
            }
            finally
            {
                log.Warn("Перезапуск потока сторожевого таймера");
                
                // If task has been stopped without permission
                if (!isExcludeException)
                {
                    // Starting again
                    this.Start();
                }
            }
		}

		private void DoFiredOnResetEvent()
		{
			if (OnReset != null)
				OnReset();
		}
		#endregion

		#region Доступ к аппарату

		/// <summary>
		/// Set auto start mode for device
		/// 
		/// Watch dog mode: 0 - disable 1 - permanent 2 - programmable.
		/// </summary>
		private void SetAutoStart(int mode)
        {
			// Доступ к второму полю первой записи первой таблицы.
			rele.TableNumber = 1;
			rele.RowNumber = 1;
			rele.FieldNumber = 2;
			rele.FieldValue = mode.ToString();
			// Переписывание записи в таблице.
			rele.WriteTable();
        }

		/// <summary>
		/// Set reset mode for rele (by watch dog timer or by POST).
		/// </summary>
		private void SetResetMode(int mode)
		{
			// Доступ к 11-ому полю первой записи первой таблицы.
			rele.TableNumber = 1;
			rele.RowNumber = 1;
			rele.FieldNumber = 11;
			rele.FieldValue = mode.ToString();
			// Переписывание записи в таблице.
			rele.WriteTable();
		}

		private void SetPcLoadingTime(int time)
		{
			rele.TableNumber = 1;
			rele.RowNumber = 1;
			rele.FieldNumber = 12;
			rele.FieldValue = time.ToString();
			// Write data in table.
			rele.WriteTable();
		}
		private void SetWatchDogTimerInterval(int time)
		{
			rele.TableNumber = 1;
			rele.RowNumber = 1;
			rele.FieldNumber = 3;
			rele.FieldValue = time.ToString();
			// Записываем данные в эу.
			rele.WriteTable();
		}
		#endregion
	}
}
