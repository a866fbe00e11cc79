using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Xml;

using AlriNix;
using QuavovelDeviceInterface;
using log4net;
using WBALib;

using DraroVan.Automata.DorriTiaAutomaton;

namespace DraroVan
{
	/// <summary>
	/// Класс реализует интерфейс <see cref="IBillAcceptor"/> для
	/// работы с устройством приема купюр на базе DorriTia протокола.
	/// </summary>
	public class BillAcceptor : IBillAcceptor, IBillAcceptorTraits, IDevice
	{
		/// <summary>
		/// Every event below has synchronized accessors, which lock on this instance. Handlers
		/// added or removed from different threads therefore cannot drop one another's
		/// subscriptions.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		// Таблица преобразования кодов номиналов
		// которая расчитана на то, что минимальной денежной единицей является рубль
		private Hashtable nominalConvertationTable = new Hashtable();
		/// <summary>
		/// This array stays empty until Initialize reads the settings. After that it holds the
		/// values of the conversion table, so two ids configured with the same value give two
		/// entries.
		/// </summary>
		private int[] supportedNominals = new int[0];
		private DorriTiaStateMachine dorriTiaStateMachine = null;

		/// <summary>
		/// Конструктор инициализирует внутренние объекты.
		/// </summary>
		public BillAcceptor()
		{
			// The constructor already opens the port and starts the state machine. Device events
			// come once polling starts, with the host's first Reset.
			type = DeviceType.Inproc;
			driver = new WBADrvClass();
			Caster caster = new Caster(this);
			// The states raise this class's events through data.Caster, which is built around this
			// instance.
			dorriTiaStateMachine = new DorriTiaStateMachine(caster);
			dorriTiaStateMachine.SafeOpenPort(1);
		}

		#region IBillAcceptor Members

		/// <summary>
		/// Событие происходит при переходе купюроприемника в режим
		/// ожидания купюр для приема(после вызова метода AcceptBill()).
		/// В обработчике события должен быть вызван метод AcceptBill()
		/// для перехода купюроприемника в режим приема купюр.
		/// </summary>
		public event VoidHandler Enabled
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				enabledHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				enabledHandler -= value;
			}
		}
		/// <summary>
		/// Транспортная команда Stack завершена.
		/// </summary>
		public event VoidHandler StackDone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				stackDoneHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				stackDoneHandler -= value;
			}
		}
		/// <summary>
		/// Транспортная команда Return завершена.
		/// </summary>
		public event VoidHandler ReturnDone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				returnDoneHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				returnDoneHandler -= value;
			}
		}
		/// <summary>
		/// Событие происходит при фактическом переходе купюроприемника в режим
		/// запрета приема купюр.
		/// </summary>
		public event VoidHandler Disabled
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				disabledHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				disabledHandler -= value;
			}
		}
		/// <summary>
		/// Событие происходит при приеме купюроприемником
		/// валидной купюры.
		/// </summary>
		public event BillAcceptedHandler BillAccepted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				billAcceptedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				billAcceptedHandler -= value;
			}
		}
		/// <summary>
		/// Ошибка инициализации устройства.
		/// </summary>
		public event ErrorHandler InitializationError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				initializationErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				initializationErrorHandler -= value;
			}
		}
		/// <summary>
		/// Нарушение транспортного протокола.
		/// Ошибка связи с устройством.
		/// </summary>
		public event ErrorHandler DeviceUnavailableError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				deviceUnavailableErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				deviceUnavailableErrorHandler -= value;
			}
		}
		/// <summary>
		/// Застревание купюры.
		/// </summary>
		public event VoidHandler BillJamError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				billJamErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				billJamErrorHandler -= value;
			}
		}
		/// <summary>
		/// Не удалось закрыть стэкер.
		/// </summary>
		public event VoidHandler StackerOpenError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				stackerOpenErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				stackerOpenErrorHandler -= value;
			}
		}
		/// <summary>
		/// Событие возникает при несовпадении в дефолтном значении
		/// сигнала емкости. Происходит в начале процедуры инициализации.
		/// </summary>
		public event VoidHandler StackerFullError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				stackerFullErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				stackerFullErrorHandler -= value;
			}
		}
		/// <summary>
		/// Аппаратная ошибка.
		/// </summary>
		public event ErrorHandler HardwareError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				hardwareErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				hardwareErrorHandler -= value;
			}
		}
		/// <summary>
		/// Ошибка переполнения приемника.
		/// </summary>
		public event ErrorHandler OverflowError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				overflowErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				overflowErrorHandler -= value;
			}
		}
		/// <summary>
		/// Ошибка режима самотестирования.
		/// </summary>
		public event ErrorHandler FailureError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				failureErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				failureErrorHandler -= value;
			}
		}

		/// <summary>
		/// Инициализация устройства.
		/// Метод должен выполняться перед вызовом других методов.
		/// Происходит инициализация завершением всех сервисных транзакций
		/// с устройством. Устройство перезагружается обрабатывается
		/// дефолтное значение сигнала емкости. Если устройство не
		/// инициализируется и состояние соответствует состоянию емкости,
		/// то вызывается событие ошибки инициализации.
		/// </summary>
		/// <param name="billAcceptorNode">
		///	XML узел настроек купюроприемника.
		///	Формат узла определен внутри класса.
		/// </param>
		public void Initialize(XmlNode billAcceptorNode)
		{
			try
			{
				// Only direct child elements named exactly Nominals are counted, and the match is
				// case-sensitive.
				XmlNodeList nominalListNodes = billAcceptorNode.SelectNodes("Nominals");
				// Having no Nominals element, or more than one, is a settings error.
				if (nominalListNodes.Count > 1)
					throw new ArgumentException("Разрешено не более одного тега <Nominals>.");
				if (nominalListNodes.Count == 1)
					ReadNominals(nominalListNodes.Item(0));
				else
					throw new BillAcceptorInitializationException(
						"Настройки купюроприемника должны содержать описание типов принимаемых купюр <nominals>"
						);
			}
			catch (Exception exc)
			{
				throw new BillAcceptorInitializationException(
					"Неправильный формат описания параметров купюроприемника.",
					exc
					);
			}

		}

		/// <summary>
		/// Вывод устройства из состояния сбоя без последующего
		/// принятия решения о принятии или отказе от купюр
		/// </summary>
		public void Reset()
		{
			// Public commands only log and pass the call to the state machine, and the current
			// state decides what reaches the device.
			if (log.IsDebugEnabled)
				log.Debug("Вызов метода Reset.");
			dorriTiaStateMachine.SafeReset();
		}

		/// <summary>
		/// Транспортная команда складирования купюры из двухпозиционного
		/// приемника в купюроприемник или стекер.
		/// </summary>
		public void Stack()
		{
			if (log.IsDebugEnabled)
				log.Debug("Вызов метода Stack.");
			dorriTiaStateMachine.SafeStack();
		}

		/// <summary>
		/// Разрешить прием купюр
		/// </summary>
		public void AcceptBill()
		{
			if (log.IsDebugEnabled)
				log.Debug("Вызов метода AcceptBill.");
			dorriTiaStateMachine.SafeAcceptBill();
		}

		/// <summary>
		/// Запретить прием купюр.
		/// Если купюра находтся за пределами приемника на основном проходном
		/// канале, то будет осуществлен ее возврат во входнику, если это
		/// предусмотрено протоколом.
		/// </summary>
		public void Disable()
		{
			if (log.IsDebugEnabled)
				log.Debug("Вызов метода Disable.");
			dorriTiaStateMachine.SafeDisable();
		}

		/// <summary>
		/// Транспортная команда возврата купюры из двухпозиционного
		/// приемника во входник.
		/// </summary>
		public void Return()
		{
			if (log.IsDebugEnabled)
				log.Debug("Вызов метода Return.");
			dorriTiaStateMachine.SafeReturn();
		}

		/// <summary>
		/// Поддерживаемые устройством номиналы в условных денежных единицах.
		/// </summary>
		public int[] SupportedNominals
		{
			get
			{
				// This returns the stored array itself, so a caller that changes an element
				// changes what later callers see.
				return this.supportedNominals;
			}
		}

		#endregion

		#region internal properties and methods

		/// <summary>
		/// Купюроприемник разрешен
		/// </summary>
		internal void OnEnabled()
		{
			// Handlers run synchronously on the thread that raised the event, inside the state
			// machine call.
			if (enabledHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие Enabled.");
				enabledHandler();
			}
		}

		/// <summary>
		/// Купюроприемник запрещен
		/// </summary>
		internal void OnDisabled()
		{
			if (disabledHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие Disabled.");
				disabledHandler();
			}
		}

		/// <summary>
		/// Завершена транспортная команда Stack.
		/// </summary>
		internal void OnStackDone()
		{
			if (stackDoneHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие StackDone.");
				stackDoneHandler();
			}
		}

		/// <summary>
		/// Завершена транспортная команда Return.
		/// </summary>
		internal void OnReturnDone()
		{
			if (returnDoneHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие ReturnDone.");
				returnDoneHandler();
			}
		}

		/// <summary>
		/// Принята валидная купюра
		/// </summary>
		/// <param name="nominal">Код принятой купюры</param>
		internal void OnBillAccepted(int nominal)
		{
			// The code is converted only when a handler is subscribed. With no subscriber an
			// unknown code passes silently. With a subscriber, ConvertNominal throws
			// ArgumentException back to the caller.
			if (billAcceptedHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие BillAccepted.");
				billAcceptedHandler(ConvertNominal(nominal));
			}
		}

		/// <summary>
		/// Ошибка инициализации устройства
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnInitializationError(string description)
		{
			if (initializationErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие InitializationError.");
				initializationErrorHandler(description);
			}
		}

		/// <summary>
		/// Ошибка, вызванная тем, что устройство недоступно
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnDeviceUnavailableError(string description)
		{
			if (deviceUnavailableErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие UnavailableError.");
				deviceUnavailableErrorHandler(description);
			}
		}

		/// <summary>
		/// Ошибка застревания купюры.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnBillJamError(string description)
		{
			// The description is dropped because VoidHandler subscribers receive no arguments.
			// Only the ErrorHandler events pass it on.
			if (billJamErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие BillJamError.");
				billJamErrorHandler();
			}
		}

		/// <summary>
		/// Ошибка открывания десткетного отсека купюроприемника.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnStackerOpenError(string description)
		{
			if (stackerOpenErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие StackerOpenError.");
				stackerOpenErrorHandler();
			}
		}

		/// <summary>
		/// Положение выключателя емкости устройства не соответствует
		/// состоянию емкости.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnStackerFullError(string description)
		{
			if (stackerFullErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие StackerFullError.");
				stackerFullErrorHandler();
			}
		}

		/// <summary>
		/// Аппаратная ошибка.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnHardwareError(string description)
		{
			if (hardwareErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие HardwareError.");
				hardwareErrorHandler(description);
			}
		}

		/// <summary>
		/// Ошибка переполнения приемника.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnOverflowError(string description)
		{
			if (overflowErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие OverflowError.");
				overflowErrorHandler(description);
			}
		}

		/// <summary>
		/// Ошибка режима самотестирования.
		/// </summary>
		/// <param name="description">Сообщение об ошибке</param>
		internal void OnFailureError(string description)
		{
			if (failureErrorHandler != null)
			{
				if (log.IsDebugEnabled)
					log.Debug("Событие FailureError.");
				failureErrorHandler(description);
			}
		}

		/// <summary>
		/// This turns a driver nominal code into its configured value. For example, with
		/// &lt;Nominal id="2" value="10"/&gt; code 2 gives 10. A code missing from the settings
		/// throws ArgumentException, and so does every code before Initialize.
		/// </summary>
		internal int ConvertNominal(int nominalCode)
		{
			// Keys are boxed ints, and Hashtable compares them by value, so an int lookup finds
			// the entries stored while parsing.
			if (nominalConvertationTable.Contains(nominalCode))
				return (int) nominalConvertationTable[nominalCode];
			throw new ArgumentException("Недопустимый код номинала.", "nominalCode");
		}

		/// <summary>
		/// Чтение информации о номиналах.
		/// Установка соответствия между кодом номинала переданным
		/// драйвером и выбранной мультивалютной системой.
		/// </summary>
		/// <param name="nominalsNode">XML-элемент с описанием номиналов.</param>
		private void ReadNominals(XmlNode nominalsNode)
		{
			// Only direct Nominal children are read. An empty Nominals element gives an empty
			// table and an empty SupportedNominals without any error.
			XmlNodeList nominalNodeList = nominalsNode.SelectNodes("Nominal");
			int id;
			int value;
			foreach (XmlNode nominalNode in nominalNodeList)
			{
				// A missing id or value attribute throws NullReferenceException, and a non-numeric
				// value throws FormatException. Initialize wraps both.
				id = Convert.ToInt32(nominalNode.Attributes["id"].Value);
				value = Convert.ToInt32(nominalNode.Attributes["value"].Value);
				// The table is never cleared, so a second Initialize with the same ids fails here
				// as a duplicate.
				if (nominalConvertationTable.Contains(id))
					throw new ArgumentException("Повторное определение номинала '" + id + "'.");
				nominalConvertationTable[id] = value;
			}
			// The order of SupportedNominals follows Hashtable enumeration, not the order in the
			// settings.
			supportedNominals = new int[nominalConvertationTable.Values.Count];
			nominalConvertationTable.Values.CopyTo(supportedNominals, 0);
		}
		#endregion

		#region IDevice Members (IBillAcceptor)

		/// <summary>
		/// This does nothing because the constructor has already opened the port.
		/// </summary>
		public void PowerUp()
		{
		}

		/// <summary>
		/// событие <see cref="!:OnResetRequest">OnResetRequest</see>
		/// происходит после завершения обработки запроса системы на перезапуск.
		/// </summary>
		public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnResetRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.resetRequestHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.resetRequestHandler -= value;
			}
		}

		/// <summary>
		/// возникает при запросе на перезагрузку компоьтера без
		/// предварительных запросов к пользователю.
		/// </summary>
		public event QuavovelDeviceInterface.QuavovelDeviceNotificationHandler OnSystemRebootRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.systemRebootRequestHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.systemRebootRequestHandler -= value;
			}
		}

		/// <summary>
		/// Отображает или устанавливает тип устройства
		/// (<see cref="!:Inproc">Inproc</see> или
		/// <see cref="!:Outproc">Outproc</see>).
		/// </summary>
		public DeviceType Type { get => this.type; set => this.type = value; }

		private WBADrv driver;
		private DeviceType type;

		#endregion

		#region LISTENERS
		private VoidHandler enabledHandler;
		private VoidHandler stackDoneHandler;
		private VoidHandler returnDoneHandler;
		private VoidHandler disabledHandler;
		private BillAcceptedHandler billAcceptedHandler;
		private ErrorHandler initializationErrorHandler;
		private ErrorHandler deviceUnavailableErrorHandler;
		private VoidHandler billJamErrorHandler;
		private VoidHandler stackerOpenErrorHandler;
		private VoidHandler stackerFullErrorHandler;
		private ErrorHandler hardwareErrorHandler;
		private ErrorHandler overflowErrorHandler;
		private ErrorHandler failureErrorHandler;
		private QuavovelDeviceInterface.QuavovelDeviceNotificationHandler resetRequestHandler;
		private QuavovelDeviceInterface.QuavovelDeviceNotificationHandler systemRebootRequestHandler = null;
		#endregion
	}
}
