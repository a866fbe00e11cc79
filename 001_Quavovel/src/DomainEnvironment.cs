/*
 * Builds and holds the application's runtime environment as one lazily created shared instance.
 * Initialize reads the "Quavovel" configuration section and builds the settings, check manager,
 * terminal parameters and request convertors from it. CreateAdapter then loads each device and
 * server adapter by reflection from the assemblies named in the "Adapters" section, initializes
 * them in dependency order and bundles them into an Adapter, also keeping the collector and the
 * front-end reference. Initialize must run first, because CreateAdapter, StartFrontEndProcess and
 * the message-mapping setup read the configuration root, check manager and settings it fills.
 * Other methods launch the front-end and key listener processes, and when the front-end process
 * exits its connection is reset.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using log4net;

using Quavovel.MessageMapping;

namespace Quavovel
{
	/// <summary>
	/// Итоговый класс всего приложения.
	/// Содержит переменные окружения приложения.
	/// </summary>
	internal class DomainEnvironment
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private static DomainEnvironment instance = null;

		private const string KeyLoggerProcessName = "QuavovelKeyListener.exe";

		/// <summary>
		/// Корневой узел конфигурации приложения.
		/// </summary>
		private XmlNode rootConfigurationNode;

		/// <summary>
		/// Единственный экземпляр окружения.
		/// </summary>
		public static DomainEnvironment Instance
		{
			// The instance is created on first access, with no locking around the null check.
			get
			{
				if (instance == null)
				{
					instance = new DomainEnvironment();
				}
				return instance;
			}
		}
		
		/// <summary>
		/// Объект - настройки приложения.
		/// </summary>
		private Settings settings = null;

		/// <summary>
		/// Объект - менеджер печати чеков.
		/// </summary>
		private CheckManager checkManager = null;

		/// <summary>
		/// Объект - коллектор купюр.
		/// </summary>
		private Collector collector = null;

		/// <summary>
		/// Параметры терминала.
		/// </summary>
		private TerminalParameters terminalParameters = null;

		/// <summary>
		/// Процесс графического интерфейса.
		/// </summary>
		private ProcessController interfaceProcessController = null;

		/// <summary>
		/// Процесс слушателя клавиотуры.
		/// </summary>
		private ProcessController keyListenerProcessController = null;

		/// <summary>
		/// Адаптер графического интерфейса.
		/// </summary>
		private CylaNia.IFrontEnd frontEndAdapter = null;

		private Hashtable convertors = new Hashtable();

		/// <summary>
		/// Приватный конструктор.
		/// </summary>
		private DomainEnvironment()
		{
		}

		/// <summary>
		/// Инициализация объекта DomainEnvironment.
		/// </summary>
		public void Initialize()
		{
			try
			{
				rootConfigurationNode = ConfigurationSettings.GetConfig("Quavovel") as XmlNode;
								
				// Because of the `as` cast, this check also catches a section handler that returns
				// something other than an XmlNode.
				if (rootConfigurationNode == null)
				{
					// DeploymentException is not a ConfigurationException, so it passes the catch
					// below unchanged.
					throw new DeploymentException("Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел Quavovel.");
				}

				XmlNode settingsNode = GetNode(rootConfigurationNode, "Settings");
				settings = new Settings(settingsNode);

				XmlNode checksNode = GetNode(rootConfigurationNode, "Checks");
				checkManager = new CheckManager(checksNode);
				
				// TerminalParameters is looked up under Settings, not under the root, so it must
				// be nested inside that section.
				XmlNode terminalParametersNode = GetNode(settingsNode, "TerminalParameters");
				terminalParameters = new TerminalParameters(terminalParametersNode);
                
				XmlNode convertorsNode = GetNode(rootConfigurationNode, "Convertors");
				// Convertors are loaded last, so a failure here leaves the fields set above
				// already filled.
				LoadConvertors(convertorsNode);
				
			}
			catch (System.Configuration.ConfigurationException ex)
			{
				// Only ConfigurationException is logged and wrapped; a DeploymentException from
				// GetNode or GetType propagates as is, without logging.
				if (log.IsErrorEnabled)
				{
					log.Error("Ошибка чтения конфигурационного файла приложения Quavovel.", ex);
				}
				throw new DeploymentException("Ошибка чтения конфигурационного файла приложения Quavovel.", ex);
			}
		}

		/// <summary>
		/// Создание объекта Adapter.
		/// </summary>
		public Adapter CreateAdapter()
		{
			// Every one of these sections is required: GetNode throws DeploymentException at the
			// first missing one, before any assembly is loaded.
			XmlNode adaptersNode = GetNode(rootConfigurationNode, "Adapters");
			XmlNode billAcceptorNode = GetNode(adaptersNode, "BillAcceptor");
			XmlNode printerNode = GetNode(adaptersNode, "Printer");
			XmlNode paymentServerNode = GetNode(adaptersNode, "PaymentServer");
			XmlNode technicalServerNode = GetNode(adaptersNode, "TechnicalServer");
			XmlNode connectorNode = GetNode(adaptersNode, "Connector");
			XmlNode switcherNode = GetNode(adaptersNode, "Switcher");
			XmlNode frontEndNode = GetNode(adaptersNode, "FrontEnd");
			XmlNode cardAcceptorNode = GetNode(adaptersNode, "CardAcceptor");
			XmlNode simpleDevicesNode = GetNode(rootConfigurationNode, "SimpleDevices");
			XmlNode messageMappingNode = GetNode(rootConfigurationNode, "MessageMapping");
			TagValueReader tagValueReader = new TagValueReader();

			//
			// Printer'а может е быть! Так же, как и кросс-платы и купюроприемника.
			//
			EldeLia.IPrinter printer = null;
			try
			{
				// Only PrinterInitializationException sets printer to null and lets creation
				// continue; a missing "assembly" attribute or a load failure in GetType is not
				// caught here and stops adapter creation.
				printer = (EldeLia.IPrinter)GetType(tagValueReader.GetStringValue(printerNode, "assembly"), typeof(EldeLia.IPrinter));
				((QuavovelDeviceInterface.IDevice)printer).Initialize(printerNode);
			}
			catch (EldeLia.PrinterInitializationException ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("Ошибка инициализации принтера.", ex);
				}

				printer = null;
			}

			try
			{
				//
				// Загружаем необходимые сборки.
				//
				AlriNix.IBillAcceptor billAcceptor = (AlriNix.IBillAcceptor)GetType(tagValueReader.GetStringValue(billAcceptorNode, "assembly"), typeof(AlriNix.IBillAcceptor));
				IxteFen.IPaymentServer paymentServer = (IxteFen.IPaymentServer)GetType(tagValueReader.GetStringValue(paymentServerNode, "assembly"), typeof(IxteFen.IPaymentServer));
				FendeTor.ITechnicalServer technicalServer = (FendeTor.ITechnicalServer)GetType(tagValueReader.GetStringValue(technicalServerNode, "assembly"), typeof(FendeTor.ITechnicalServer));
				NordeZa.IConnector connector = (NordeZa.IConnector)GetType(tagValueReader.GetStringValue(connectorNode, "assembly"), typeof(NordeZa.INetworkIndicator));
				TelraLio.ISwitcher switcher = (TelraLio.ISwitcher)GetType(tagValueReader.GetStringValue(switcherNode, "assembly"), typeof(TelraLio.ISwitcher));
				CylaNia.IFrontEnd frontEnd = (CylaNia.IFrontEnd)GetType(tagValueReader.GetStringValue(frontEndNode, "assembly"), typeof(CylaNia.IFrontEnd));
				CalvaRix.ICardAcceptor cardAcceptor = (CalvaRix.ICardAcceptor)GetType(tagValueReader.GetStringValue(cardAcceptorNode, "assembly"), typeof(CalvaRix.ICardAcceptor));

				if (log.IsDebugEnabled)
				{
					log.Debug("Загрузка объекта SimpleDeviceAdapter.");
				}
				SimpleDevicesAdapter simpleDevices = new SimpleDevicesAdapter();
				MessageMappingAdapter messageMapping = new MessageMappingAdapter();

				//
				// Выполняем инициализацию из файла конфигурации.
				//
				((QuavovelDeviceInterface.IDevice)billAcceptor).Initialize(billAcceptorNode);
				((QuavovelDeviceInterface.IDevice)connector).Initialize(connectorNode);
				((QuavovelDeviceInterface.IDevice)switcher).Initialize(switcherNode);
				// Both servers receive the connector viewed as INetworkIndicator, so the connector
				// is initialized above before them.
				paymentServer.Initialize(paymentServerNode, (NordeZa.INetworkIndicator)connector);
				technicalServer.Initialize(technicalServerNode, (NordeZa.INetworkIndicator)connector);
				((QuavovelDeviceInterface.IDevice)cardAcceptor).Initialize(cardAcceptorNode);
				// simpleDevices needs frontEnd, and messageMapping needs simpleDevices, so these
				// two calls must keep this order.
				simpleDevices.Initialize(simpleDevicesNode, frontEnd);
				messageMapping.Initialize(messageMappingNode, simpleDevices);

				// checkManager comes from Initialize; if Initialize was not called, the collector
				// receives null here.
				collector = new Collector(checkManager, billAcceptor);
				// Kept so that OnFrontEndProcessExited can reset the connection; until this line
				// runs, a front-end exit does nothing.
				frontEndAdapter = frontEnd;

				// Reads the settings through Instance, so it needs Initialize to have run.
				SetupMessageMappingEnvironment(messageMapping);

				return new Adapter(
					billAcceptor,
					printer,
					paymentServer,
					technicalServer,
					frontEnd,
					connector,
					cardAcceptor,
					switcher,
					simpleDevices,
					messageMapping
					);
			}
			catch (AttributeNotFoundException ex)
			{
				// Each listed initialization failure becomes a DeploymentException with its own
				// message; other exceptions, including a DeploymentException from GetType, pass
				// through unchanged.
				throw new DeploymentException("Ошибка чтения имени загружаемой библиотеки.", ex);
			}
			catch (AlriNix.BillAcceptorInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации купюроприемника.", ex);
			}
			catch (IxteFen.PaymentServerInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации адаптера платежной системы.", ex);
			}
			catch (NordeZa.ConnectorInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации адаптера сетевого соединения.", ex);
			}
			catch (TelraLio.SwitcherInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации адаптера кросс-платы", ex);
			}
			catch (CylaNia.FrontEndInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации интерфейсного приложения.", ex);
			}
			catch (FendeTor.TechnicalServerInitializationException ex)
			{
				throw new DeploymentException("Ошибка инициализации адаптера сервера технического мониторинга.", ex);
			}
		}

		public void StartFrontEndProcess()
		{
			// settings stays null until Initialize runs, so calling this earlier throws
			// NullReferenceException.
			LoadFrontEndProcess(settings.FrontEndExecutable);
		}

		public PriveRix.IRequestConvertor GetRequestConvertor(string convertorType)
		{
			// The lookup uses the Name each convertor reported when it was loaded; an unknown name
			// returns null rather than throwing.
			if (convertors.Contains(convertorType))
			{
				return (PriveRix.IRequestConvertor) convertors[convertorType];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Свойство для получения объекта менеджера печати чеков.
		/// </summary>
		public CheckManager CheckManager
		{
			get
			{
				return checkManager;
			}
		}

		/// <summary>
		/// Группа свойств для получения объекта коллектор.
		/// </summary>
		public Collector Collector
		{
			get
			{
				return collector;
			}
		}

		/// <summary>
		/// Группа свойств для получения объекта настроек.
		/// </summary>
		public Quavovel.Settings Settings
		{
			get
			{
				return settings;
			}
		}

		/// <summary>
		/// Группа свойств для получения объекта графического интерфейса.
		/// </summary>
		public ProcessController InterfaceProcess
		{
			get
			{
				return interfaceProcessController;
			}
		}

		/// <summary>
		/// Группа свойств для получения объекта слушателя клавиатуры.
		/// </summary>
		public ProcessController KeyListenerProcess
		{
			get
			{
				return keyListenerProcessController;
			}
		}

		public TerminalParameters TerminalParameters
		{
			get
			{
				return terminalParameters;
			}
		}


		private void LoadConvertors(XmlNode node)
		{
			TagValueReader tagValueReader = new TagValueReader();
			
			// Only direct RequestConvertor children are read; with none, the table stays empty and
			// GetRequestConvertor returns null for every name.
			foreach (XmlNode convertorNode in node.SelectNodes("RequestConvertor"))
			{
				string convertorName = tagValueReader.GetStringValue(convertorNode, "assembly");
				PriveRix.IRequestConvertor convertor = (PriveRix.IRequestConvertor)GetType(convertorName, typeof(PriveRix.IRequestConvertor));

				// On a duplicate name a warning is logged and the later convertor replaces the
				// earlier one. For example, two entries that both report Name "A" leave only the
				// second under "A".
				if (convertors.ContainsKey(convertor.Name))
				{
					log.Warn("Повторная загрузка преобразователя запросов с именем " + convertor.Name + ".");
				}

				convertors[convertor.Name] = convertor;				
			}
		}

		private void LoadFrontEndProcess(string processFilename)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Запуск процесса интерфейса.");
			}

			// Each call creates a new controller and subscribes to its Exit event; the field then
			// no longer refers to any earlier controller.
			interfaceProcessController = new ProcessController(processFilename, true);
			interfaceProcessController.Exit += new Quavovel.ProcessController.ExitHandler(OnFrontEndProcessExited);
		}

		private void OnFrontEndProcessExited()
		{
			// Exit can fire before CreateAdapter has stored the adapter; this null check skips the
			// reset in that case.
			if (frontEndAdapter != null)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("Сбрасываем удаленное соедниение с интерфейсом");
				}
				frontEndAdapter.ResetConnection();
			}
		}

		public void StartKeyListenerProcess()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Запуск процесса слушателя клавиатуры.");
			}

			// Resolved in the program's own folder rather than the working directory; under Mono
			// the main module is the mono binary.
			string filename = System.IO.Path.Combine(
				AppDomain.CurrentDomain.BaseDirectory,
				KeyLoggerProcessName);

			if (log.IsDebugEnabled)
			{
				log.Debug("Запуск процесса слушателя клавиатуры из файла '" + filename + "'");
			}

			// Unlike the front-end process, no Exit handler is attached, so this process exiting
			// triggers nothing here.
			keyListenerProcessController = new ProcessController(filename, false);
		}


		/// <summary>
		/// Loads the assembly by name, scans its types in order and creates the first type
		/// assignable to interfaceType through its public parameterless constructor; callers cast
		/// the returned object.
		/// </summary>
		private object GetType(string assemblyName, Type interfaceType)
		{
			// An empty "assembly" value fails fast with DeploymentException instead of reaching
			// Assembly.Load.
			if (assemblyName == String.Empty)
			{
				throw new DeploymentException("Не указано имя загружаемой сборки.");			
			}
			
			if (log.IsDebugEnabled)
			{
				log.Debug("Загружаем интерфейс '" + interfaceType.FullName + "' из сборки '" + assemblyName + "'.");
			}
			
			// Загружаем сборку.
			try
			{				
				System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(assemblyName);

				if (log.IsDebugEnabled)
				{
					log.Debug("Загрузка сборки: " + assembly.FullName + ".");
				}

				// Перебираем элементы перечисления типов GetTypes.
				foreach (Type t in assembly.GetTypes())
				{
					// The first match wins, so for an assembly with two implementations, whichever
					// type GetTypes lists first is created.
					if (interfaceType.IsAssignableFrom(t))
					{
						try
						{
							if (log.IsDebugEnabled)
							{
								log.Debug("Создаем объект типа '" + t.FullName + "'.");
							}
							return Activator.CreateInstance(t);
						}
						catch (SystemException exTypeCreation)
						{
							// Construction failures that are SystemException, such as a missing
							// constructor, are wrapped; any other exception propagates unchanged.
							throw new DeploymentException("Ошибка загрузки адаптера " + interfaceType.Name + " из сборки " + assemblyName + ".", exTypeCreation);
						}
					}
				}
			}
			catch (System.IO.FileNotFoundException ex)
			{
				throw new DeploymentException("Не найден файл сборки " + assemblyName + ".", ex);
			}
			catch (System.Reflection.ReflectionTypeLoadException ex)
			{
				throw new DeploymentException("Ошибка загрузки сборки " + assemblyName + ".", ex);
			}            

			// Reached only when the assembly loaded but none of its types matched interfaceType.
			throw new DeploymentException("Ошибка загрузки адаптера " + interfaceType.Name + " из сборки " + assemblyName + ".");
		}

		/// <summary>
		/// Selects the first matching child by XPath relative to rootNode and turns its absence
		/// into a DeploymentException, so callers never receive null.
		/// </summary>
		private XmlNode GetNode(XmlNode rootNode, string tagName)
		{   
			XmlNode node = rootNode.SelectSingleNode(tagName);
			if (node!= null)
			{
				return node;
			}
			else
			{ 
				throw new DeploymentException("Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел " + tagName + ".");
			}
		}

		private void SetupMessageMappingEnvironment(MessageMappingAdapter messageMappingAdapter)
		{
			// Copies the terminal parameters string into the mapping adapter's global environment
			// under the key "TerminalParameters".
			messageMappingAdapter.GlobalEnvironment["TerminalParameters"] = DomainEnvironment.Instance.Settings.TerminalParameters.ParametersString;
		}

	}
}
