using System;
using System.Timers;
using System.Reflection;
using System.Configuration;

using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Xml;

using log4net;

using Pinicola.Configuration;
using Pinicola.Activity;

using Pinicola.Parsing;

using Pinicola.Scripting;

using Pinicola.Visualization;

using PinicolaInterface;

namespace Pinicola
{
	/// <summary>
	/// Менеджер верхнего уровня.
	/// Объект создает другие менеджеры низкого уровня.
	/// </summary>
	public class Manager
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Единственный экземпляр менеджера.
		/// </summary>
		private static Manager instance = null;

        #region External managers
        /// <summary>
		/// Контроллирует создание и жизненный цикл переменных.
		/// </summary>
		private VariableManager variableManager;

		/// <summary>
		/// Контейнер для обработчиков событий.
		/// </summary>
		private HandlersPool handlersPool;

		/// <summary>
		/// Адаптер для работы с джаваскриптом.
		/// </summary>
		private JScriptAdapter scriptAdapter;

		/// <summary>
		/// Хранит, управляет и отображает на экран экранные формы.
		/// </summary>
		private InterfaceManager interfaceManager;

		/// <summary>
		/// Хранит и работает с изображениями. Является кешом.
		/// </summary>
		private ImageManager imageManager;

		/// <summary>
		/// Хранит звуковые файлы, воспроизводит их.
		/// </summary>
		private SoundManager soundManager;
		
		/// <summary>
		/// Менеджер запросов. Управляет обработкой внешних запросов и рассылкой запросов.
		/// </summary>
		private RequestManager requestManager;
		
		/// <summary>
		/// Гранслятор простых устройств. Управляет отображением и работрой простых устройств.
		/// </summary>
		private SimpleDeviceManager simpleDeviceManager;

		/// <summary>
		/// Интерфейс взаимодействия.
		/// </summary>
		private IPinicolaInterface pinicolaInterface;

		/// <summary>
		/// Слушатель внешних событий. При получении события устанавливает соответствующий
		/// флаг.
		/// </summary>
		private ExternalListener externalListener;
        #endregion

		#region Global objects
        /// <summary>
		/// Хранит конфигурацию приложения, считанную из файла app.config.
		/// </summary>
		private Configurator configurator;

		/// <summary>
		/// Конекст выполнения скрипта.
		/// </summary>
		private Quavovel quavovelGlobalObject;

		/// <summary>
		/// Хранит интерфейс к существующим экранным формам.
		/// </summary>
		private Interface interfaceGlobalObject;
		#endregion

        #region Singleton
        /// <summary>
        /// Возвращает singleton менеджера Pinicola.
        /// </summary>
        public static Manager Instance
        {
            // The first access runs the constructor, which reads the configuration and loads the
            // transport. If either throws, instance stays null and the next access tries again.
            get
            {
                if(instance == null)
                {
                    instance = new Manager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Менеджер создан?
        /// </summary>
        public static bool InstanceExists
        {
            get
            {
                // Lets callers check for a manager without creating one, since creating it reads
                // the configuration and loads the transport assembly.
                if(instance == null)
                    return false;
                else
                    return true;
            }
        }
        #endregion

        #region Constructor
		/// <summary>
		/// Конструктор
		/// </summary>
		private Manager()
		{
			// The managers are created before the transport is loaded because ExternalListener,
			// built last, receives them together with the loaded pinicolaInterface.
			variableManager = new VariableManager();
            handlersPool = new HandlersPool();
            scriptAdapter = new JScriptAdapter("Pinicola.Script");
            interfaceManager = new InterfaceManager();
            imageManager = new ImageManager();
            soundManager = new SoundManager();
            requestManager = new RequestManager();
            simpleDeviceManager = new SimpleDeviceManager();
            quavovelGlobalObject = new Quavovel();
            interfaceGlobalObject = new Interface();

			// Null means the configuration has no "Pinicola" section. The exception then leaves
			// the constructor, so no instance is stored.
			configurator = (Configurator)ConfigurationSettings.GetConfig("Pinicola");
			if(configurator == null)
                throw new PinicolaConfigurationException("Конфигурационный файл приложения не найден.");

            // Подгружаем библиотеку доступа к оборудованию
            LoadTransport(configurator.TransportNode);

            // Настраиваем контроллер
            externalListener = new ExternalListener(pinicolaInterface, handlersPool, variableManager, requestManager, simpleDeviceManager);
		}

        /// <summary>
        /// Освобождает ресурсы, выделенные менеджерам.
        /// </summary>
        public void Dispose()
        {
            // Only the interface manager is disposed here. The instance field stays set, so
            // Instance keeps returning this object afterwards.
            interfaceManager.Dispose();
        }
        #endregion

        /// <summary>
        /// Call this before StartScript so the compiled scripts can see these assemblies. Script
        /// code reaches the two global objects by the names "Quavovel" and "Interface".
        /// </summary>
        public void InitializeScriptAdapter()
        {
            scriptAdapter.AddAssemblyReference("mscorlib.dll");
            scriptAdapter.AddAssemblyReference("system.dll");
            scriptAdapter.AddAssemblyReference("system.xml.dll");
            scriptAdapter.AddAssemblyReference("system.drawing.dll");

            scriptAdapter.AddGlobalObject("Quavovel", quavovelGlobalObject);
            scriptAdapter.AddGlobalObject("Interface", interfaceGlobalObject);
        }

        /// <summary>
        /// Запускаем скрипты.
        /// </summary>
        public void StartScript()
        {
            // Compile has to come before Run.
            scriptAdapter.Compile();
            scriptAdapter.Run();
        }

        /// <summary>
        /// Запускаем интерфейс.
        /// </summary>
        public void StartInterface()
        {
            // With no first screen, null or empty, no screen is activated, but the transport is
            // still told that the interface is ready.
            if(InterfaceManager.FirstScreen != null && InterfaceManager.FirstScreen != String.Empty)
            {
                InterfaceManager.SetActiveScreen(InterfaceManager.FirstScreen);
            }

            // Сообщаем подключаемому модулю о готовности.
            if(PinicolaInterface != null)
                PinicolaInterface.InterfaceConnected();
        }
        #region Internal properties
        internal VariableManager VariableManager
        {
            get
            {
                return variableManager;
            }
        }

        internal HandlersPool HandlersPool
        {
            get
            {
                return handlersPool;
            }
        }

        internal JScriptAdapter ScriptAdapter
        {
            get
            {
                return scriptAdapter;
            }
        }

        public InterfaceManager InterfaceManager
        {
            get
            {
                return interfaceManager;
            }
        }

        internal ImageManager ImageManager
        {
            get
            {
                return imageManager;
            }
        }

        internal SoundManager SoundManager
        {
            get
            {
                return soundManager;
            }
        }

        internal RequestManager RequestManager
        {
            get
            {
                return requestManager;
            }
        }

        internal SimpleDeviceManager SimpleDeviceManager
        {
            get
            {
                return simpleDeviceManager;
            }
        }

        /// <summary>
        /// Null when the transport node has no "assembly" attribute or it is empty.
        /// </summary>
        internal IPinicolaInterface PinicolaInterface
        {
            get
            {
                return pinicolaInterface;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Базовый путь
        /// </summary>
        internal string BasePath
        {
            get
            {
                return configurator.BasePath;
            }
        }

        /// <summary>
        /// Путь к файлу интерфейса.
        /// </summary>
        public string InterfaceFilename
        {
            get
            {
                return configurator.InterfaceFilename;
            }
        }

        /// <summary>
        /// Отображать или нет курсор.
        /// </summary>
        public bool CursorVisible
        {
            get
            {
                return configurator.CursorVisible;
            }
        }

        /// <summary>
        /// Отображать или нет поверх всех окон форму.
        /// </summary>
        public bool TopMostWindow
        {
            get
            {
                return configurator.TopMostWindow;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Подгружает сборку с реализацией интерфейса IPinicolaInterface для взаимодействия с подключаемым аппаратным оборудованием.
        /// </summary>
        private void LoadTransport(XmlNode node)
        {
            // A missing or empty "assembly" attribute loads no transport. pinicolaInterface then
            // stays null, and ExternalListener is built with null.
            if(node.Attributes["assembly"] != null)
            {
                string path = node.Attributes["assembly"].Value;
                if(path != String.Empty)
                {
                    // Initialize receives the whole transport XML node.
                    pinicolaInterface = LoadLib(path);

                    // Производим инициализацию
                    pinicolaInterface.Initialize(node);
                }
            }
        }

        /// <summary>
        /// Загружает в процесс сборку с подключаемым модулем, отвечающим за опрос оборудования. 
        /// </summary>
        /// <param name="assemblyName">Имя сборки с подключаемым модулем.</param>
        /// <returns>Созданный объект реализующий интерфейс IPinicolaInterface.</returns>
        private IPinicolaInterface LoadLib(string assemblyName)
        {
            // Assembly.Load takes an assembly name, not a file path, and resolves it through the
            // usual probing.
            Assembly assembly = Assembly.Load(assemblyName);

            // The match is by interface full name, ignoring case. The first matching type in
            // GetTypes order is used when the assembly has several.
            Type type = GetType(assembly, typeof(IPinicolaInterface).FullName);
            if(type != null)
            {
                if(log.IsInfoEnabled)
                {
                    log.Info("Загружен подключаемый модуль траспорта.");
                }

                return (IPinicolaInterface)Activator.CreateInstance(type);
            }
            else
            {
                if(log.IsWarnEnabled)
                {
                    log.Warn("В сборке '" + assemblyName + "' не найден класс, реализующий интерфейс IPinicolaInterface.");
                }
                // A missing implementation is treated as a configuration error and ends the
                // Manager constructor.
                throw new PinicolaConfigurationException("Ошибка загрузки подключаемого модуля траспорта.");
            }
        }

        /// <summary>
        /// Возвращает первый тип сборки, реализующий заданный интерфейс, или null.
        /// </summary>
        private Type GetType(Assembly assembly, string typeFullName)
        {
            // GetTypes throws ReflectionTypeLoadException when some type in the assembly cannot be
            // loaded.
            foreach(Type type in assembly.GetTypes())
                if(type.GetInterface(typeFullName, true) != null)
                    return type;

            return null;
        }
		#endregion
	}
}
