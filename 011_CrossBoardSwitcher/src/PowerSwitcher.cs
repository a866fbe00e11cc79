using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Xml;
using log4net;
using TorraNor;
using QuavovelDeviceInterface;
using TelraLio;
using CrossDrvLib;

namespace CrossBoardSwitcher
{
	/// <summary>
	/// Keeps info about rele statuses for reset in the moment of disabling reset mode for certain devices.
	/// </summary>
	public class PowerSwitcher : ISwitcher, IDevice
	{
		protected static readonly ILog log =
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Константы

		/// <summary>
		/// Each relay is one bit of the 8-bit status byte, so a target can be toggled on its own.
		/// </summary>
		private const int RELE_PRINTER = 8;
		private const int RELE_B = 128;
		private const int RELE_C = 1;
		private const int RELE_D = 4;
		private const int RELE_E = 2;
		private const int RELE_TCHSCR = 16;
		private const int RELE_INDSCR = 32;
		private const int RELE_AUDIO = 64;
		#endregion

		#region Приватные поля

		private CrossDrvLib.CrossDrvClass rele;
		private CrossBoardSwitcher.WatchDogController watchDog;
		private CrossBoardSwitcher.PowerSwitcherConfig config;
		/// <summary>
		/// One flag per DeviceType value, indexed by (int)type. All flags start false, so every
		/// class is denied until AllowReset.
		/// </summary>
		private ArrayList enableResetVector;

		/// <summary>
		/// Maps each registered DeviceDescriptor to whether it has a pending reset request.
		/// </summary>
		private Hashtable deviceList;

		private Thread taskThread;
		private AutoResetEvent resetEvent;

		#endregion

		#region Конструкторы

		public PowerSwitcher()
		{
			// Define default config values.
			this.type = DeviceType.NONE;

			// Creating rele driver
			rele = new CrossDrvClass();

			config = new PowerSwitcherConfig();

			// Creating WatchDog timer controller.
			watchDog = new WatchDogController(rele);
			watchDog.OnReset += DoFiredOnResetWatchDogEvent;

			deviceList = new Hashtable();
			enableResetVector = new ArrayList();

			OnEnableReset = null;
			OnResetDone = null;
			OnResetError = null;

			resetEvent = new AutoResetEvent(false);

			// This replaces the empty list created above with one false entry per DeviceType
			// value.
			ClearEnableResetVector();
		}

		#endregion

		#region Закрытие потоков

		/// <summary>
		/// Destructor.
		/// </summary>
		~PowerSwitcher()
		{
			if (taskThread != null)
				taskThread.Abort();
		}

		#endregion

		#region Public Members

		#region ISwitcher members

		/// <summary>
		/// Callback - fires during watch dog timer reset.
		/// </summary>
		public event VoidFunc OnResetWatchDog;

		/// <summary>
		/// Handler for enable reset event.
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnEnableReset;

		/// <summary>
		/// Ошибка в процессе перезагрузки устройства
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnResetError;

		/// <summary>
		/// Перезагрузка устройства выполнена.
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnResetDone;

		/// <summary>
		/// Регистрация устройства в системе сброса.
		/// </summary>
		/// <param name="device">
		///	Регистрируемое устройство.
		/// </param>
		/// <seealso cref="QuavovelDeviceInterface.IDevice"/>
		public void RegisterDevice(IDevice device)
		{
			if (device != null)
			{
				try
				{
					// Use device descriptor to process reset request.
					DeviceDescriptor deviceDescriptor = new DeviceDescriptor(device);

					// Register device in the list.
					lock (deviceList)
					{
						// Hashtable.Add throws on a duplicate key, and the catch below logs it.
						// The handler is attached only after Add succeeds, so a failed
						// registration leaves no subscription.
						deviceList.Add(deviceDescriptor, false);
					}

					// Add interface to reset event.
					deviceDescriptor.OnResetRequest += new QuavovelDeviceNotificationHandler(OnResetEvent);
				}
				catch (Exception ex)
				{
					log.Error("Ошибка создания DeviceDescriptor. ", ex);
				}
			}
			else
				log.Warn("Попытка зарегистрировать объект, не являющийся устройством типа IDevice");
		}

		/// <summary>
		/// Reset simple device (Not supporting device protocol).
		/// </summary>
		/// <param name="deviceName">
		///	Device name for reseting.
		/// </param>
		/// <returns>
		/// true or false, if reset was unsuccessful.
		/// </returns>
		public bool ResetSimpleDevice(string deviceName)
		{
			bool result = false;

			// A null deviceName throws NullReferenceException. Names are lower-cased because
			// config.Devices is looked up in lower case.
			result = ResetDeviceByName(deviceName.ToLower());

			return result;
		}

		/// <summary>
		/// Connector reset.
		/// </summary>
		/// <returns>
		/// true or false, if reset was unsuccessful.
		/// </returns>
		public bool ResetConnector()
		{
			bool result = false;

			result = ResetDeviceByName("Connector".ToLower());

			return result;
		}

		/// <summary>
		/// Bill acceptor reset.
		/// </summary>
		/// <returns>
		/// true or false, if reset was unsuccessful.
		/// </returns>
		public bool ResetBillAcceptor()
		{
			bool result = false;

			result = ResetDeviceByName("BillAcceptor".ToLower());

			return result;
		}

		/// <summary>
		/// Card acceptor reset.
		/// </summary>
		/// <returns>
		/// true or false, if reset was unsuccessful.
		/// </returns>
		public bool ResetCardAcceptor()
		{
			bool result = false;

			result = ResetDeviceByName("CardAcceptor".ToLower());

			return result;
		}

		/// <summary>
		/// Printer reset.
		/// </summary>
		/// <returns>
		/// true or false, if reset was unsuccessful.
		/// </returns>
		public bool ResetPrinter()
		{
			bool result = false;

			result = ResetDeviceByName("Printer".ToLower());

			return result;
		}

		/// <summary>
		/// Разрешение сброса по питанию для указанного устройства.
		/// </summary>
		/// <param name="type">
		///	Тип устройства, для которого разрешается сброс.
		/// </param>
		public void AllowReset(DeviceType type)
		{
			if (log.IsDebugEnabled) 
				log.Debug("Разрешаем сброс по питанию устройств класса " + Enum.GetName(typeof(DeviceType), type) + ".");

			// Set the flag before signalling so the worker, once woken, serves requests that
			// arrived while this class was denied. (int)type indexes enableResetVector, so
			// DeviceType values must run from 0 without gaps.
			enableResetVector[(int)type] = true;
			resetEvent.Set();
		}

		/// <summary>
		/// Запрет сброса по питанию для указанного устройства.
		/// </summary>
		/// <param name="type">
		///	Тип устройства, для которого запрещается сброс.
		/// </param>
		public void DenyReset(DeviceType type)
		{
			if (log.IsDebugEnabled) 
				log.Debug("Запрещаем сброс по питанию устройств класса " + Enum.GetName(typeof(DeviceType), type) + ".");

			// No signal here. Pending requests stay flagged in deviceList and are served after the
			// next AllowReset.
			enableResetVector[(int)type] = false;
		}
		#endregion

		#region IDevice members

		/// <summary>
		/// Дверной замок открыт.
		/// </summary>
		/// <returns>
		/// true, если дверной замок открыт, в противном случае - false.
		/// </returns>
		public bool Unlock()
		{
			rele.DoorLockOpened = true;
			return 0 ==  rele.OpenDoorLock();
		}

		/// <summary>
		/// Состояние дверного замка.
		/// </summary>
		/// <returns>
		/// true - если дверной замок закрыт, false - в противном случае
		/// </returns>
		public bool DoorIsLocked
		{
			get { return !rele.DoorLockOpened; }
		}

		/// <summary>
		/// Обработчик событий системы сброса - других устройств не существует.
		/// </summary>
		public event QuavovelDeviceNotificationHandler OnResetRequest;

		/// <summary>
		/// Обработчик не предусмотрен - устройств сброса больше не существует.
		/// </summary>
		public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;

		#endregion

		#region ISimpleDevice members

		/// <summary>
		/// Initializing task and load config file.
		/// </summary>
		///<param name="rootNode">
		/// Config file of device
		///	</param>
		public void Initialize(System.Xml.XmlNode rootNode)
		{
			// Device config.
			config.Load(rootNode);

			// Select watch dog config node
			XmlNode watchDogNode = XmlValueReader.GetNode(rootNode, "WatchDog");

			// Starting task.
			StartTask();

			// Starting watch dog control.
			watchDog.Config.Load(watchDogNode);
			// StartTask must run first. It connects the port that watchDog.Start writes its tables
			// through, and it throws before the watchdog is armed if the port cannot be opened.
			watchDog.Start();
		}

		/// <summary>
		/// Power up device.
		/// </summary>
		public void PowerUp() {;}

		/// <summary>
		/// Device type
		/// </summary>
		public DeviceType Type	
		{
			get { return type; }
			set { type = value; }
		}
		#endregion
		#endregion

		#region Методы закрытые

		/// <summary>
		/// Reseting all devices that ready to reset.
		/// </summary>
		private void ResetDevices()
		{
			// Create rele list for resetting
			ArrayList relayList = new ArrayList();

			// Create device list for resetting.
			ArrayList reseted = new ArrayList();

            bool resetDone = true;

			// Get actual devices list
            DeviceDescriptor[] devices;
			lock (deviceList)
			{
                // The keys are copied because the flags are written during the scan. The scan
                // holds the lock, as OnResetEvent and RegisterDevice write the table under it.
                devices = new DeviceDescriptor[deviceList.Count];
				deviceList.Keys.CopyTo(devices, 0);
            foreach (DeviceDescriptor device in devices)
			{
				// if device is ready to reset and switch supports this device...
                if ((bool)deviceList[device] && (bool)enableResetVector[(int)device.Type])
				{
                    string deviceName = device.Name.ToLower();
					// config.Devices maps lower-case device names to relay names. A device that is
					// neither listed nor a printer keeps its flag and is seen again on every pass.
					if (config.Devices.Contains(deviceName))
                    {
                        // Add target index for enabling reset on rele unit
                        string targetIndex = (string)(config.Devices[deviceName]);

                        // Devices sharing one relay cause a single toggle.
                        if (!relayList.Contains(targetIndex))
                            relayList.Add(targetIndex);

                        reseted.Add(device);
                        // The request is cleared before the relay is toggled. A failed reset is
                        // reported through OnResetError and is not retried on its own.
                        deviceList[device] = false;
					}
					else if (device.Type == DeviceType.PTR)
					{
						// printer is always resettable
						// Add rele for printer
						const string targetPrinter = "printer";

						if (!relayList.Contains(targetPrinter))
							relayList.Add(targetPrinter);

						reseted.Add(device);
						deviceList[device] = false;
					}
				}
			}
            }

            // Rele hardware reset...
            foreach (string relayName in relayList)
            {
                int targetIndex = GetTargetIndex(relayName);
                // config.Releys needs an entry for every relay name used, "printer" included. A
                // missing key unboxes null and throws out of the ControllTask loop.
                int resetInterval = (int) config.Releys[relayName];

                // reset rele device; error detection
                if (!Reset(targetIndex, resetInterval) || rele.ResultCode != 0)
                {
                    DoFiredOnResetErrorEvent(GetDevicesOnRele(relayName, reseted));
                    resetDone = false;
                }
            }

			// Detect devices that were reseted.
			if (relayList.Count > 0)
			{
				// Devices get PowerUp and OnResetDone only when every relay succeeded. One failed
				// relay holds the done event back for all of them.
				if (resetDone)
				{
					if (log.IsDebugEnabled)
						log.Debug("Выполнен сброс по питанию устройств " + reseted);
					DoFiredResetDoneEvent(reseted);
				}
				else
				{
					log.Warn("Сброс по питанию для следующих устройств был выполнен с ошибкой " + reseted);
				}
			}
		}
		#endregion

		#region Fireing Events
		/// <summary>
		/// Вызов обработчика события сброса в системе сброса - другие устройства отсутствуют
		/// </summary>
		/// <param name="device">
		///	Устройство.
		/// </param>
		private void OnResetEvent(IDevice device)
		{
			lock (deviceList)
			{
				// AutoResetEvent merges several Set calls into one wake-up. This is enough because
				// ResetDevices scans every pending flag in one pass.
				deviceList[device] = true;
			}

			// In case when reset is inhibited, switch will notify sender oh this fact
			if (!(bool)enableResetVector[(int)device.Type])
				DoFiredOnEnableResetEvent(device);
			resetEvent.Set();
		}

		/// <summary>
		/// Мы не может позволить себе сообщить устройству, что ему надо сбрасываться, т.к. следш отключил возможность сброса целиком.
		/// Для этого есть нестандартное событие - OnEnableReset. По нему отправим все devices, которым запрещен сброс - устройство должно само перепроверить - может ли оно сброситься.
		/// </summary>
		private void DoFiredOnEnableResetEvent(IDevice device)
		{
			if (OnEnableReset != null)
				OnEnableReset(new IDevice[] { device });
		}

		/// <summary>
		///	Fires the event when reset ended with error.
		/// </summary>
		/// <param name="devices">
		///	Devices that went through an error when reseted.
		/// </param>
		private void DoFiredOnResetErrorEvent(IDevice[] devices)
		{
			if (OnResetError != null)
				OnResetError(devices);
		}

		/// <summary>
		///	Вызов после выполнения сброса. 
		/// </summary>
		/// <param name="dev">
		///	Устройства.
		/// </param>
		private void DoFiredResetDoneEvent(ArrayList dev)
		{
			IDevice[] resetOk = new IDevice[dev.Count];
			dev.CopyTo(resetOk, 0);

			// Power up all devices.
			foreach (IDevice device in resetOk)
				device.PowerUp();

			// Fire event.
			if (OnResetDone != null)
				OnResetDone(resetOk);
		}

		/// <summary>
		///	Generate event for reset in WatchDogController.
		/// </summary>
		private void DoFiredOnResetWatchDogEvent()
		{
			if (OnResetWatchDog != null)
				OnResetWatchDog();
		}
		#endregion

		#region Выполнение сброса

		/// <summary>
		///	Reset target device for interval time.
		/// </summary>
		/// <param name="targetIndex">
		///	Target device index.
		/// </param>
		/// <param name="interval">
		///	Restart interval.
		/// </param>
		private bool Reset(int targetIndex, int interval)
		{
            // Save status
			rele.ReadRelayStatus();

            int tmp = rele.RelayStatus;

            // XOR flips only the target bit(s) and leaves the other relays as they are. For
            // example, status 0xFF with RELE_D (4) gives 0xFB.
            rele.RelayStatus ^= targetIndex & 0xff;
			rele.ToggleTime = interval;

			// The call returns once the board reports the saved status again, or false when a read
			// fails or the board has not come back well after the interval.
			rele.ToggleRelayStatus();
			DateTime deadline = DateTime.Now.AddMilliseconds(2 * interval + 1000);

            // Restore status bits 
            do
            {
                // wait to restore
                Thread.Sleep(10);
                rele.ReadRelayStatus();
            } while (tmp != rele.RelayStatus && rele.ResultCode == 0 && DateTime.Now < deadline);
            return tmp == rele.RelayStatus;
		}

		/// <summary>
		///	Convert index from special string notation to integer value.
		/// </summary>
		/// <param name="index">
		///	Target unit.
		/// </param>
		private static int GetTargetIndex(string index)
		{
			// Target device index (relay values) setup
			int targetIndex = 0;

			// Names longer than one character are matched case-insensitively. A single letter
			// selects B, C, D or E, and anything else throws ArgumentOutOfRangeException. An empty
			// string fails at index[0] with IndexOutOfRangeException.
			if (index.Length > 1)
			{
				string index_lower = index.ToLower();
				
				// for printer relay (0x08).
				if (index_lower == "printer")
					targetIndex = RELE_PRINTER;
				else
					// for monitor relay (0x10).
					if (index_lower == "monitor1")
					targetIndex = RELE_TCHSCR;
				else
					// for monitor relay (0x20).
					if (index_lower == "monitor2")
					targetIndex = RELE_INDSCR;
				else
					// for audio relay (0x40).
					if (index_lower == "audio")
					targetIndex = RELE_AUDIO;
				else
					throw new ArgumentOutOfRangeException("targetIndex", index, "Параметр выходит за допустимые рамки. Допустимыми параметрами являются значения B, C, D, E, audio, monitor1, monitor2, printer");
			}
			else
			{
				// setup index value from selected device
				switch (index[0])
				{
					case 'B':
					case 'b':
						// for motherboard relay (0x80).
						targetIndex = RELE_B;
						break;
					case 'C':
					case 'c':
						// for Connector relay (0x01).
						targetIndex = RELE_C;
						break;
					case 'D':
					case 'd':
						// for Acceptor relay (0x04).
						targetIndex = RELE_D;
						break;
					case 'E':
					case 'e':
						// for Dispencer relay (0x02).
						targetIndex = RELE_E;
						break;
					default:
						throw new ArgumentOutOfRangeException("targetIndex", index, "Параметр выходит за допустимые рамки. Допустимыми параметрами являются значения B, C, D, E, audio, monitor1, monitor2, printer");
				}
			}

			return targetIndex;
		}

		/// <summary>
		///	Clear enable rele list.
		/// </summary>
		private void ClearEnableResetVector()
		{
			DeviceType[] list = (DeviceType[])Enum.GetValues(typeof(DeviceType));

			enableResetVector = new ArrayList();

			for (int i = 0; i < (int)list.Length; i++)
				enableResetVector.Add(false);
		}

		/// <summary>
		///	Task starter.
		/// </summary>
		private void StartTask()
		{
			// Define port number.
			rele.PortNumber = config.PortNumber;

			// Connection check
			if (rele.Connect() != 0)
				throw new SwitcherInitializationException("Ошибка открытия порта. " + rele.ResultDescription + ".");

			// Resetting relay device.
			ResetRele();

			// Task starting.
			taskThread = new Thread(ControllTask);
			// A background thread does not keep the process alive at shutdown.
			taskThread.IsBackground = true;
			taskThread.Start();
		}

		/// <summary>
		///	Main task or ResetRele device.
		/// </summary>
		private void ControllTask()
		{
            bool inAbort = false; 
            try
            {
                while (true)
                {
                    resetEvent.WaitOne();
                    ResetDevices();
                }
            }
            catch (ThreadAbortException)
            {
                inAbort = true;
            }
            catch (Exception ex)
            {
                // Logged here, so that it does not end the process; the task is started again below.
                log.Error("Ошибка в потоке PowerSwitcher", ex);
            }
            finally
            {
                // If task has been stopped without permission
                if (!inAbort)
                {
                    log.Warn("Перезапуск потока PowerSwitcher");
                    // Starting again
                    StartTask();
                }
            }
		}

		/// <summary>
		/// Reset rele unit
		/// </summary>
		private void ResetRele()
		{
            int	curValue = 0;
            // Доступ к 13-ому полю первой записи первой таблицы.
            rele.TableNumber = 1;
            rele.RowNumber = 1;
            rele.FieldNumber = 13;

            // Читаем значение.
            rele.ReadTable();
            // Field 13 of row 1 in table 1 is applied as the relay status. A non-numeric value
            // makes int.Parse throw, and StartTask fails with it.
            curValue = int.Parse(rele.FieldValue);

            rele.RelayStatus = curValue;
            rele.RelaySetStatus();
		}

		private IDevice[] GetDevicesOnRele(string releName, ArrayList devicesOnReset)
		{
			ArrayList list = new ArrayList();

            foreach (DeviceDescriptor device in devicesOnReset)
				if (string.Compare((string)config.Devices[device.Name.ToLower()], releName, true) == 0)
					list.Add(device);

            IDevice[] result = new IDevice[list.Count];

            Array.Copy(list.ToArray(), result, list.Count);

			return result;
		}

		/// <summary>
		/// Sending reset event by simple device name
		/// </summary>
		/// <param name="deviceName">
		/// Simple device name
		/// </param>
		private bool ResetDeviceByName(string deviceName)
		{
			int targetIndex = 0;
			string target = string.Empty;

            if (config.Devices.Contains(deviceName))
            {
                target = (string)(config.Devices[deviceName]);
                targetIndex = GetTargetIndex(target);
            }
            else
                return false;

            // A relay missing from config.Releys throws here rather than returning false.
            int resetInterval = (int)config.Releys[target];

            return Reset(targetIndex, resetInterval) && rele.ResultCode == 0;
		}

		#endregion

		#region Переменные

		/// <summary>
		/// device type
		/// </summary>
		private DeviceType type;

		#endregion
	}
}
