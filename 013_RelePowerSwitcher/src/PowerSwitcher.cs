/*
 * Drives a serial relay board to power-cycle registered devices, either when the devices ask for
 * it or directly by name. RegisterDevice subscribes to each device's reset request, and
 * OnResetEvent records the request as a pending flag in deviceList and signals the background
 * worker. The worker in ControllTask wakes on resetEvent and runs ResetDevices, which toggles each
 * needed relay channel once and reports failure or completion through the switcher events. Whether
 * a pending request is served depends on the per-device-type flags in enableResetVector, which
 * AllowReset and DenyReset set. Initialize loads the channel map and port, opens the port and
 * starts the worker; before that the config holds no devices, so no reset is performed.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using ReleLib;
using QuavovelDeviceInterface;
using TelraLio;
using TorraNor;

namespace RelePowerSwitcher
{
	public class PowerSwitcher : ISwitcher, IDevice
	{
		/// <summary>
		/// Single-bit masks for the eight relay channels, chosen by channel letter in
		/// GetTargetIndex; the letters do not follow bit order, e.g. B is 0x40 while E is 0x02.
		/// </summary>
		private const int RELE_A= 0x01;
		private const int RELE_B= 0x040;
		private const int RELE_C= 0x020;
		private const int RELE_D= 0x080;
		private const int RELE_E= 0x02;
		private const int RELE_F= 0x04;
		private const int RELE_G= 0x08;
		private const int RELE_H= 0x10;

		private ReleDrvClass rele;

		private PowerSwitcherConfig config;

		/// <summary>
		/// One bool per DeviceType value, indexed by the numeric enum value; true means requested
		/// resets of that type may be carried out. All start false, so nothing is reset on request
		/// until AllowReset is called.
		/// </summary>
		private ArrayList enableResetVector;

		/// <summary>
		/// Keys are DeviceDescriptor wrappers of registered devices; the bool value stays true
		/// while that device has a reset request not yet served. Access is guarded by locking on
		/// the table itself.
		/// </summary>
		private Hashtable deviceList;

		private Thread taskThread;
		/// <summary>
		/// Auto-reset, so each Set wakes the worker for one pass; several Sets before it wakes
		/// collapse into one pass, which is enough because ResetDevices scans every pending flag.
		/// </summary>
		private AutoResetEvent resetEvent;

		/// <summary>
		/// Тип класса устройства переключателя.
		/// </summary>
		private DeviceType type= 0;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public PowerSwitcher()
		{
			rele= new ReleLib.ReleDrvClass();
			config= new PowerSwitcherConfig();

			deviceList= new Hashtable();
			enableResetVector= new ArrayList();

			onEnableResetHandler= null;
			onResetDoneevent= null;
			onResetErrorHandler= null;

			resetEvent= new AutoResetEvent(false);
			ClearEnableResetVector();
		}

		~PowerSwitcher()
		{

			if(taskThread!=null)
				taskThread.Abort();

		}

		#region ISwitcher Members
		public event QuavovelSwitcherNotificationHandler OnEnableReset
		{
			[MethodImpl(MethodImplOptions.Synchronized)]add
			{
				onEnableResetHandler+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]remove
			{
				onEnableResetHandler-= value;
			}
		}

		public event QuavovelSwitcherNotificationHandler OnResetError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]add
			{
				onResetErrorHandler+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]remove
			{
				onResetErrorHandler-= value;
			}
		}

		public event QuavovelSwitcherNotificationHandler OnResetDone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]add
			{
				onResetDoneevent+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]remove
			{
				onResetDoneevent-= value;
			}
		}

		/// <summary>
		/// Wraps the device in a DeviceDescriptor, adds it with no pending request and subscribes
		/// to the descriptor's reset request so OnResetEvent sees it; any exception, such as one
		/// from Hashtable.Add, is logged and not passed to the caller.
		/// </summary>
		public void RegisterDevice(QuavovelDeviceInterface.IDevice device)
		{
			try
			{
				if(device!= null)
				{
					DeviceDescriptor deviceDescriptor= new DeviceDescriptor(device);

					lock(deviceList)
					{
						deviceList.Add(deviceDescriptor, false);
					}
					deviceDescriptor.OnResetRequest+= new QuavovelDeviceNotificationHandler(OnResetEvent);
				}
				else
				{
					log.Error("Попытка зарегистрировать устройство не являющееся типом IDevice");
				}
			}
			catch(Exception ex)
			{
				log.Error("Ошибка регистрации устройства ", ex);
			}

		}

		public bool ResetSimpleDevice(string deviceName)
		{
			// Lowercased to match the keys of config.Devices, which PowerSwitcherConfig.Load
			// stores in lower case.
			return ResetDeviceByName(deviceName.ToLower());
		}

		/// <summary>
		/// Проводит сброс питания коннектора.
		/// </summary>
		public bool ResetConnector()
		{
			return ResetDeviceByName("Connector".ToLower());
		}

		/// <summary>
		/// Проводит сброс питания купюроприёмника.
		/// </summary>
		public bool ResetBillAcceptor()
		{
			return ResetDeviceByName("BillAcceptor".ToLower());
		}

		/// <summary>
		/// Проводит сброс питания картоприёмника.
		/// </summary>
		public bool ResetCardAcceptor()
		{
			return ResetDeviceByName("CardAcceptor".ToLower());
		}

		/// <summary>
		/// Проводит сброс питания принтера.
		/// </summary>
		public bool ResetPrinter()
		{
			return ResetDeviceByName("Printer".ToLower());
		}

		/// <summary>
		/// Разрешает сброс устройств заданного типа.
		/// </summary>
		public void AllowReset(DeviceType type)
		{
			if(log.IsDebugEnabled)
				log.Debug("Разрешаем сброс по питанию устройств класса "+ Enum.GetName(typeof(DeviceType), type)+ ".");

			// Signalling lets the worker serve requests of this type that were already pending
			// while resets were denied.
			enableResetVector[(int)type]= true;
			resetEvent.Set();
		}

		/// <summary>
		/// Запрещает сброс устройств заданного типа.
		/// </summary>
		public void DenyReset(DeviceType type)
		{
			if(log.IsDebugEnabled)
				log.Debug("Запрещаем сброс по питанию устройств класса "+ Enum.GetName(typeof(DeviceType), type)+ ".");

			// No signal is needed; requests of this type stay pending in deviceList until the type
			// is allowed again.
			enableResetVector[(int)type]= false;
		}
		/// <summary>
		/// Открытие кассеты данным переключателем не поддерживается.
		/// </summary>
		public bool Unlock()
		{
			throw new NotImplementedException("Данный метод не поддерживается.");
		}

		/// <summary>
		/// Состояние замка купюроприёмника данным переключателем не поддерживается.
		/// </summary>
		public bool DoorIsLocked
		{
			get
			{
				throw new NotImplementedException("Данный метод не поддерживается.");
			}
		}

		#endregion

		#region IDevice Members

		public event QuavovelDeviceNotificationHandler OnResetRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]add
			{
				onResetRequestHandler+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]remove
			{
				onResetRequestHandler-= value;
			}
		}

		public event QuavovelDeviceNotificationHandler OnSystemRebootRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]add
			{
				onSystemRebootRequestHandler+= value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]remove
			{
				onSystemRebootRequestHandler-= value;
			}
		}

		public void Initialize(System.Xml.XmlNode rootNode)
		{
			config.Load(rootNode);
			// The config must be loaded first, because StartTask reads the port number from it.
			StartTask();
		}

		public void PowerUp()
		{

		}

		/// <summary>
		/// Возвращает тип класса устройства.
		/// </summary>
		public DeviceType Type
		{
			get
			{
				return type;
			}
			set
			{
				type= value;
			}
		}
		#endregion
		#region Reset

		/// <summary>
		/// Проводит сброс по питанию включенных устройств.
		/// </summary>
		private void ResetDevices()
		{
			// Отложенные процедуры PowerUp.
			ArrayList devPowerUp= new ArrayList();

			// Полный список закрытых.
			ArrayList resettedDevices= new ArrayList();

			// Ошибки?
			bool resettedIsDone= true;

			// The keys are copied into an array under the lock because the loop writes deviceList
			// values, which would break a live enumeration of the Hashtable's keys.
			DeviceDescriptor[] devicesOnReset;
			lock (deviceList)
			{
				devicesOnReset = new DeviceDescriptor[deviceList.Count];
				deviceList.Keys.CopyTo(devicesOnReset, 0);
				foreach (DeviceDescriptor device in devicesOnReset)
			{
				// Если устройство запросило сброс и в настройках сброса для него разрешено.
				if((bool)deviceList[device] && (bool)enableResetVector[(int)device.Type])
				{
					string devName= device.Name.ToLower();
					// A device whose name has no channel in the config is skipped and keeps its
					// pending flag, so it is checked again on every later pass.
					if(config.Devices.Contains(devName))
					{
						string releName= (string)config.Devices[devName];
						// Several devices may share one channel; the channel is listed once so it
						// is toggled once, e.g. two devices both mapped to "A" give a single entry
						// "A".
						if(!devPowerUp.Contains(releName))
							devPowerUp.Add(releName);
						resettedDevices.Add(device);
						// Cleared before the toggle, so a request arriving during the toggle sets
						// the flag again and is served on the next pass.
						deviceList[device]= false;
					}
				}

			}
			}
			// Сброс по питанию устройств.
			foreach(string device in devPowerUp)
			{
				// The relay work runs outside the lock, so device requests are not blocked while a
				// channel toggles.
				int targetIndex= GetTargetIndex(device);
				int interval= (int)config.Releys[device];

				Reset(targetIndex, interval);
				// A non-zero driver result marks this channel as failed; only the devices mapped
				// to it are reported, and later channels are still toggled.
				if(rele.ResultCode!= 0)
				{
					DoFiredOnResetErrorEvent(GetDevicesOnRele(device, resettedDevices));
					resettedIsDone= false;
				}
			}

			// Что-то делали, что-то закрывали.
			if(devPowerUp.Count> 0)
			{
					// The done event is raised only when at least one channel was toggled and none
					// failed; after any failure no device of this pass gets PowerUp.
					if(resettedIsDone)
					{
						if(log.IsDebugEnabled)
						{
							StringBuilder sb= new StringBuilder();
							foreach(DeviceDescriptor dev in resettedDevices)
								sb.AppendFormat("{0}, ", dev.Name);
							log.Debug(string.Format("Выполнен сброс по питанию устройств {0}", sb));
						}
						DoFiredResetDoneEvent(resettedDevices);
					}
			}
		}
		#endregion

		#region Event

		/// <summary>
		/// Метод события запроса сброса по питанию устройства.
		/// </summary>
		/// <param name="device">Запрашивающее устройство.</param>
		private void OnResetEvent(QuavovelDeviceInterface.IDevice device)
		{
			// Marks the request pending; if its type is not yet allowed, OnEnableReset asks
			// listeners to allow it. The worker is signalled either way and ResetDevices decides
			// from the current flags.
			lock(deviceList) deviceList[device]= true;
			if(!(bool)enableResetVector[(int)device.Type])
				DoFiredOnEnableResetEvent(device);
			resetEvent.Set();
		}

		private void DoFiredOnEnableResetEvent(QuavovelDeviceInterface.IDevice device)
		{
			if(onEnableResetHandler!= null)
				onEnableResetHandler(new QuavovelDeviceInterface.IDevice[] {device});
		}

		private void DoFiredOnResetErrorEvent(QuavovelDeviceInterface.IDevice[] devices)
		{
			if(onResetErrorHandler != null)
				onResetErrorHandler(devices);
		}

		/// <summary>
		/// Calls PowerUp on every reset device before notifying listeners, so handlers run after
		/// the devices were told power is back.
		/// </summary>
		private void DoFiredResetDoneEvent(ArrayList dev)
		{
			QuavovelDeviceInterface.IDevice[] devices= new QuavovelDeviceInterface.IDevice[dev.Count];
			dev.CopyTo(devices, 0);
			foreach(QuavovelDeviceInterface.IDevice device in devices)
			{
				device.PowerUp();
			}
			if(onResetDoneevent!= null)
				onResetDoneevent(devices);
		}
		#endregion

		#region Low Level

		/// <summary>
		/// Loads the channel mask, kept to the low byte, and the toggle time into the driver, then
		/// asks it to toggle; callers read rele.ResultCode afterwards for the outcome.
		/// </summary>
		private void Reset(int targetIndex, int interval)
		{
			rele.ReleStatus= targetIndex&0xFF;
			rele.ToggleTime= interval;
			rele.ToggleStatus();
		}

		/// <summary>
		/// Получает индекс релейного канала из имени.
		/// </summary>
		private static int GetTargetIndex(string index)
		{
			int targetIndex= 0;
			// Only the first character counts and case is ignored, so "c" and "C2" both give 0x20;
			// an empty string throws IndexOutOfRangeException before the switch.
			switch(index[0])
			{
				case 'A':
				case 'a':
					targetIndex= RELE_A;
					break;
				case 'B':
				case 'b':
					targetIndex= RELE_B;
					break;
				case 'C':
				case 'c':
					targetIndex= RELE_C;
					break;
				case 'D':
				case 'd':
					targetIndex= RELE_D;
					break;
				case 'E':
				case 'e':
					targetIndex= RELE_E;
					break;
				case 'F':
				case 'f':
					targetIndex= RELE_F;
					break;
				case 'G':
				case 'g':
					targetIndex= RELE_G;
					break;
				case 'H':
				case 'h':
					targetIndex= RELE_H;
					break;
				default:
					throw new ArgumentOutOfRangeException("targetIndex", index, "Параметр выходит за допустимые рамки. Допустимыми параметрами являются символы от A до H");
			}
			return targetIndex;
		}

		#endregion

		#region Личные делаАсаны
		/// <summary>
		/// Очищает вектор сброса для каждого типа устройств.
		/// </summary>
		private void ClearEnableResetVector()
		{
			// One false per enum value, so indexing by (int)type works only while DeviceType
			// values run from 0 upward without gaps.
			int[] deviceTypes= (int[])Enum.GetValues(typeof(DeviceType));
			enableResetVector= new ArrayList();
			for(int i=0; i< deviceTypes.Length; ++i)
				enableResetVector.Add(false);
		}

		#endregion

		/// <summary>
		/// Запускает процедуру запроса на сброс.
		/// </summary>
		private void StartTask()
		{
			// Also called from ControllTask's finally block, so every worker restart reconnects
			// the port and sets the relay status to 0 before a new background thread starts; a
			// failed connect throws SwitcherInitializationException with the driver's description.
			rele.PortNumber= config.PortNumber;
			if(rele.Connect()!= 0)
				throw new SwitcherInitializationException("Ошибка открытия порта. "+ rele.ResultDescription+ ".");

			ResetRele();

			taskThread= new Thread(new ThreadStart(ControllTask));
			taskThread.IsBackground= true;
			taskThread.Start();
		}

		/// <summary>
		/// Процедура запроса на сброс.
		/// </summary>
		private void ControllTask()
		{
			// The loop never ends by itself; an abort ends the worker for good, while any other
			// exception leads finally to start a fresh worker through StartTask and lets this
			// thread finish.
			bool isAborted= false;
			try
			{
				while(true)
				{
					resetEvent.WaitOne();
					ResetDevices();
				}
			}
			catch(ThreadAbortException)
			{
				isAborted= true;
			}
			catch(Exception ex)
			{
				// Logged here, so that it does not end the process; the worker is started again below.
				log.Error("Ошибка в потоке PowerSwitcher", ex);
			}
			finally
			{
				if(!isAborted)
				{
					log.Warn("Перезапуск потока PowerSwitcher");
					StartTask();
				}
			}
		}

		/// <summary>
		/// Picks, from the devices reset in this pass, those whose configured channel matches
		/// releName ignoring case, for the error event of that channel.
		/// </summary>
		private IDevice[] GetDevicesOnRele(string releName, ArrayList devicesOnReset)
		{
			ArrayList devs= new ArrayList();
			foreach(DeviceDescriptor device in devicesOnReset)
			{
				if(string.Compare((string)config.Devices[device.Name.ToLower()], releName, true)== 0)
					devs.Add(device);
			}
			IDevice[] devices= new IDevice[devs.Count];
			Array.Copy(devs.ToArray(), devices, devs.Count);
			return devices;
		}

		/// <summary>
		/// Проводит сброс по питанию для устройства по его имени.
		/// </summary>
		/// <param name="deviceName">Имя устройства в нижнем регистре.</param>
		/// <returns>Истина если сброс выполнился без ошибок.</returns>
		private bool ResetDeviceByName(string deviceName)
		{
			// Runs on the caller's thread and bypasses enableResetVector and the pending flags; an
			// unknown name returns false without touching the relay, and an unknown channel letter
			// throws from GetTargetIndex.
			int targetIndex= 0;
			string releName= string.Empty;
			if(config.Devices.Contains(deviceName))
			{
				releName= (string)config.Devices[deviceName];
				targetIndex= GetTargetIndex(releName);
				int interval= (int)config.Releys[releName];

				Reset(targetIndex, interval);

				return rele.ResultCode== 0;
			}
			return false;
		}

		private void ResetRele()
		{
			rele.ReleStatus= 0;
			rele.SetStatus();
		}
		#region Fields

		private QuavovelSwitcherNotificationHandler onEnableResetHandler;
		private QuavovelSwitcherNotificationHandler onResetErrorHandler;
		private QuavovelSwitcherNotificationHandler onResetDoneevent;

		private QuavovelDeviceNotificationHandler onResetRequestHandler;
		private QuavovelDeviceNotificationHandler onSystemRebootRequestHandler;

		#endregion

		#region Log
		protected static readonly log4net.ILog log= log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion
	}
}
