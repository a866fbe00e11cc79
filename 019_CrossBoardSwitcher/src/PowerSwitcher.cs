using System;
using System.Xml;
using System.Collections;
using System.Threading;
using System.Reflection;

using QuavovelDeviceInterface;
using TelraLio;
using TorraNor;

using log4net;

namespace CrossBoardSwitcher
{
	/// <summary>
	/// Картплатовый свитчер
	/// </summary>
	public class PowerSwitcher: ISwitcher, IDevice
	{
		#region Константы
		// Номера выходов
		private const int RELE_PRINTER = 0x08;
		/// <summary>
		/// Each output is one bit of an 8-bit mask (0x01 to 0x80), and no two outputs share a bit.
		/// </summary>
		private const int RELE_B = 0x80;
		private const int RELE_C = 0x01;
		private const int RELE_D = 0x04;
		private const int RELE_E = 0x02;
		private const int RELE_TCHSCR = 0x10;
		private const int RELE_INDSCR = 0x20;
		private const int RELE_AUDIO = 0x40;
		#endregion

		#region Закрытые поля
		/// <summary>
		/// Журнал событий
		/// </summary>
		protected static readonly ILog log = 
			LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Вектор разрешения сброса устройств
		/// </summary>
		private ArrayList enableResetVector;
		/// <summary>
		/// Список устройств, которые необходимо сбросить
		/// </summary>
		private Hashtable deviceList;

		/// <summary>
		/// Поток, который осуществляет контроль и сброс устройств
		/// </summary>
		private Thread taskThread;
		/// <summary>
		/// Переключатель потоков
		/// </summary>
		private AutoResetEvent resetEvent;

		/// <summary>
		/// Тип устройства (для IDevice)
		/// </summary>
		private DeviceType type;

		/// <summary>
		/// Период времени на который будет отключено реле
		/// </summary>
		private int resetInterval; 
		#endregion

		#region Конструкторы
		/// <summary>
		/// Конструктор
		/// </summary>
		public PowerSwitcher()
		{
			type = DeviceType.Unknown;
			deviceList = new Hashtable();
			enableResetVector = new ArrayList();

			OnEnableReset	= null;
			OnResetDone		= null;
			OnResetError	= null;

			resetEvent = new AutoResetEvent( false );

			// Must run before AllowReset, DenyReset or OnResetEvent, which index this vector by
			// (int)DeviceType.
			ClearEnableResetVector();
			// Each reset blocks for this value plus 25 ms, so 525 ms.
			resetInterval = 500;
		}

		~PowerSwitcher()
		{
			if( taskThread != null )
				taskThread.Abort();
		}
		#endregion
		#region События генерируемые PowerSwitcher
		/// <summary>
		/// Пришел запрос на сброс устройства, сброс которого запрещен
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnEnableReset;

		/// <summary>
		/// Сброс устройств закончен с ошибкой
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnResetError;

		/// <summary>
		/// Сброс всех устройств закончен
		/// </summary>
		public event QuavovelSwitcherNotificationHandler OnResetDone;
		#endregion
		#region Реализация интерфейса ISwitcher
		/// <summary>
		/// Зарегестрировать устройство
		/// </summary>
		public void RegisterDevice( IDevice device )
		{
			if( device == null )
			{
				log.Warn( "Попытка зарегистрировать объект, не являющийся устройством типа IDevice" ); 
				return;
			}
			
			DeviceDescriptor desc;
	
			try
			{
				desc = new DeviceDescriptor( device );
				lock( deviceList )
				{
					// A device starts with no pending reset. Any failure here, including in the
					// descriptor constructor, is only logged.
					deviceList.Add( desc, false );
				}
				desc.OnResetRequest += new QuavovelDeviceNotificationHandler( OnResetEvent ); 
			}
			catch( Exception ex )
			{
				log.Error( "Ошибка создания DeviceDescriptor. ", ex );
			}
		}

		/// <summary>
		/// Выключить устройство
		/// </summary>
		public bool ResetSimpleDevice( string deviceName )
		{
			return ResetDeviceByName( deviceName.ToLower() );
		}

		/// <summary>
		/// Сброс по питанию коннектора
		/// </summary>
		public bool ResetConnector()
		{
			return ResetDeviceByName( "Connector".ToLower() );
		}

		/// <summary>
		/// Сброс по питанию купюроприемника
		/// </summary>
		public bool ResetBillAcceptor()
		{
			return ResetDeviceByName( "BillAcceptor".ToLower() );
		}
		
		/// <summary>
		/// Сброс по питанию кардридера
		/// </summary>
		public bool ResetCardAcceptor()
		{
			return ResetDeviceByName( "CardAcceptor".ToLower() );
		}
		
		/// <summary>
		/// Сброс по питанию принтера билетов
		/// </summary>
		public bool ResetPrinter()
		{
			return ResetDeviceByName( "Printer".ToLower() );
		}

		/// <summary>
		/// Включить возможность сброса для устройств типа type
		/// </summary>
		/// <param name="type">Тип устройств</param>
		public void AllowReset( DeviceType type )
		{
			if( log.IsDebugEnabled )
				log.Debug( 
					"Разрешаем сброс по питанию устройств класса " + 
					System.Enum.GetName( typeof( DeviceType ), type ) + "." );

			// Assumes DeviceType values run from 0 to member count minus 1; any other value throws
			// ArgumentOutOfRangeException. Waking the worker lets requests already pending for
			// this class go through.
			enableResetVector[ (int)type ] = true;
			resetEvent.Set();
		}

		/// <summary>
		/// Запретить сброс для устройств заданного типа
		/// </summary>
		/// <param name="type">Тип устройств</param>
		public void DenyReset( DeviceType type )
		{
			if( log.IsDebugEnabled )
				log.Debug( 
					"Запрещаем сброс по питанию устройств класса " + 
					System.Enum.GetName( typeof( DeviceType ), type ) + "." );
			
			// The worker is not woken, because denying only keeps later passes from selecting this
			// class.
			enableResetVector[ (int)type ] = false;
		}

		/// <summary>
		/// Выключить/Отключить питание для принятия внеплановой инкассации
		/// </summary>
		public bool Unlock()
		{
			return true;
		}

		/// <summary>
		/// Закрыта ли дверца устройства на ключ
		/// </summary>
		public bool DoorIsLocked
		{
			get{ return true; }
		}
		#endregion
		#region Реализация интерфейса IDevice
		/// <summary>
		/// Запрос на сброс устройства
		/// </summary>
		public event QuavovelDeviceNotificationHandler OnResetRequest;

		/// <summary>
		/// Запрос на перезагрузку системы
		/// </summary>
		public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;

		public void Initialize( XmlNode rootNode )
		{
			// Starts the worker. Until then, AllowReset and reset requests only set flags and
			// signal the event.
			StartTask();
		}

		/// <summary>
		/// Включить питание устройства
		/// </summary>
		public void PowerUp()
		{
		}
		/// <summary>
		/// Свойство, которое возвращает/устанавливает тип устройств
		/// </summary>
		public QuavovelDeviceInterface.DeviceType Type
		{
			get
			{
				return type;
			}

			set
			{
				type = value;
			}
		}
		#endregion

		#region Закрытые методы
		/// <summary>
		/// Обработчик событий
		/// </summary>
		/// <param name="device"></param>
		private void OnResetEvent( IDevice device )
		{
			lock( deviceList )
			{
				// The request is flagged even when its class is denied. It stays pending and is
				// served on the first pass after AllowReset.
				deviceList[ device ] = true;
			}
			
			// Listeners hear about a denied request at once, while the flag is kept.
			if( (bool)enableResetVector[ (int)device.Type ] == false )
				DoFiredOnEnableResetEvent( device );

			resetEvent.Set();
		}

		/// <summary>
		/// Выключить все устройства потребовавшие reset
		/// </summary>
		private void ResetDevices()
		{
			ArrayList resetDevices = new ArrayList();
			DeviceDescriptor[] keys;
			lock( deviceList )
			{
				// The keys are copied first because overwriting a value during enumeration of Keys
				// would invalidate the enumerator.
				keys = new DeviceDescriptor[ deviceList.Count ];
				deviceList.Keys.CopyTo( keys, 0 );
				foreach( DeviceDescriptor desc in keys )
					if( (bool)deviceList[ desc ] && (bool)enableResetVector[ (int)desc.Type ] )
					{
						resetDevices.Add( desc );
						// The flag is cleared under the lock, so a request arriving during the
						// sleep sets it again and is handled on the next wake.
						deviceList[ desc ] = false;
					}
			}

			// This runs outside the lock, so registration and requests are not blocked for the 525
			// ms. It also runs when nothing was selected.
			Reset( resetInterval );

			if( resetDevices.Count > 0 )
			{
				if( log.IsDebugEnabled )
					log.Debug( 
						"Выполнен сброс по питанию устройств " + resetDevices );
				DoFiredResetDoneEvent( resetDevices );
			}
		}
		
		/// <summary>
		/// Сгенерировать событие "Запрошен запрещенный сброс устройства"
		/// </summary>
		private void DoFiredOnEnableResetEvent( IDevice device )
		{
			if( OnEnableReset != null )
				OnEnableReset( new IDevice[]{ device } );
		}

		/// <summary>
		/// Сгенерировать событие "Ошибка сброса устройства"
		/// </summary>
		/// <param name="devices">Массив устройств, которые не удалось сбросить</param>
		private void DoFiredOnResetErrorEvent( IDevice[] devices )
		{
			if( OnResetError != null )
				OnResetError( devices );
		}

		/// <summary>
		/// Сгенерировать событие "Сброс устройства закончен"
		/// </summary>
		/// <param name="dev">Список сбрасываемых устройств</param>
		private void DoFiredResetDoneEvent(ArrayList dev)
		{
			// Each device is powered up before OnResetDone fires, so listeners see devices already
			// back on.
			IDevice[] devices = (IDevice[])dev.ToArray( typeof( IDevice ) );
			foreach( IDevice device in devices )
				device.PowerUp();
			
			if( OnResetDone != null )
				OnResetDone( devices );
		}

		/// <summary>
		/// Выполнить сброс
		/// </summary>
		/// <param name="interval">Длительность сброса</param>
		private void Reset( int interval )
		{
			// Adds 25 ms to the interval: 500 gives 525.
			Thread.Sleep( interval + 25 );
		}

		private void ClearEnableResetVector()
		{
			// The cast to int[] requires DeviceType to be int-based. There is one slot per member,
			// and all start denied.
			int[] enumValues = (int[])Enum.GetValues( typeof( DeviceType ) );
			enableResetVector = new ArrayList();
			for( int i = 0; i < enumValues.Length; i++ )
				enableResetVector.Add( false );
		}

		/// <summary>
		/// Запустить рабочий поток
		/// </summary>
		private void StartTask()
		{
			taskThread = new Thread( new ThreadStart( ControllTask ) );
			// As a background thread, the worker does not keep the process alive.
			taskThread.IsBackground = true;
			taskThread.Start();
		}

		/// <summary>
		/// Задача, выполняемая рабочим потоком
		/// </summary>
		private void ControllTask()
		{
			bool abortState = false;
			try
			{
				while( true )
				{
					// AutoResetEvent merges several Set calls into one wake, and a single pass
					// serves every flag set so far.
					resetEvent.WaitOne();
					ResetDevices();
				}
			}
			catch( ThreadAbortException )
			{
				abortState = true;
			}
			finally
			{
				// An abort, as issued by the finalizer, ends the worker. Any other exception logs
				// and starts a new thread.
				if( abortState == false )
				{
					log.Warn( "Перезапуск потока PowerSwitcher" );		
					StartTask();
				}
			}
		}
		/// <summary>
		/// deviceName is not read: every call blocks the caller for resetInterval + 25 ms and
		/// returns true.
		/// </summary>
		private bool ResetDeviceByName(string deviceName)
		{
			Reset(resetInterval);
			return true;

		}

		#endregion
	}
}
