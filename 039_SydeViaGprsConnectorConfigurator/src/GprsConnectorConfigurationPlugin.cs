using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.PluginInterface;
using SydeVia.Xenus.Configuration;

namespace SydeVia.GprsConnectorConfigurator
{
	/// <summary>
	/// Настройка адаптера
	/// </summary>
	public class GprsConnectorConfigurationPlugin : IPlugin
	{
		public GprsConnectorConfigurationPlugin()
		{
		}

		#region IPlugin Members
		/// <summary>
		/// Проверка - может ли плагин работать с заданной конфигурацией драйвера.
		/// </summary>
		/// <param name="configurationNode">Проверяемая конфигурация</param>
		public bool IsCompatible(System.Xml.XmlNode configurationNode)
		{
			// A null node is rejected here, before the configurator is built from it.
			if (configurationNode == null)
			{
				throw new System.ArgumentNullException("configurationNode");
			}
			GprsConnectorConfiguratorClass configurator = new GprsConnectorConfiguratorClass(configurationNode);
			return configurator.IsCompatible();
		}
		/// <summary>
		/// Обязательность настройки.
		/// </summary>
		public bool IsNecessary
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Наименование группы настроек.
		/// </summary>
		public string Group
		{
			get
			{
				return "Адаптеры";
			}
		}
		/// <summary>
		/// Наименование настроек.
		/// </summary>
		public string Name
		{
			get
			{
				return "Адаптер подключения.";
			}
		}
		/// <summary>
		/// Описание настроек.
		/// </summary>
		public string Description
		{
			get
			{
				return "GPRS connector.";
			}
		}
		/// <summary>
		/// Путь секции конфигурации, используемой данным плагином, представленный своей XPath строкой
		/// </summary>
		public string ConfigurationPath
		{
			get
			{
				// XPath of the section this plug-in edits; its last step matches
				// RoootSettingsElementName, the root that GetConfigurationNode selects.
				return "configuration/Quavovel/Adapters/Connector";
			}
		}

		/// <summary>
		/// Конфигурация по умолчанию<see cref="IPlugin.DefaultConfiguration"/>.
		/// </summary>
		public System.Xml.XmlNode DefaultConfiguration
		{
			get
			{
				// Built fresh from the embedded resource on every read, so each caller gets its
				// own document.
				return Utils.GetConfigurationNode(Utils.GetDefaultConfiguration());
			}
		}
		/// <summary>
		/// Контрол для показа информации у локальной машины
		/// </summary>
		public System.Type InformationControl
		{
			get
			{
				return typeof(GprsConnectorConfiguratorInformer);
			}
		}

		/// <summary>
		/// Окно для импорта драйвера
		/// </summary>
		public System.Type ImportForm
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Мастер настройки драйвера.
		/// </summary>
		public System.Type ConfigurationForm
		{
			get
			{
				return typeof(GprsConnectorConfiguratorWizard);
			}
		}
		#endregion
	}
	/// <summary>
	/// Класс вспомогательных методов
	/// </summary>
	public sealed class Utils
	{
		/// <summary>
		/// Token in the embedded default XML that is replaced with the configurator's assembly name
		/// before the XML is parsed.
		/// </summary>
		private const string AssemblyNamePlaceHolderName = "@ASSEMBLYNAME-PLACE-HOLDER@";
		public const string RoootSettingsElementName = "Connector";

		private Utils()
		{
		}

		public static XmlNode GetConfigurationNode(string configurationXmlText)
		{
			XmlDocument document = new XmlDocument();
			// Malformed XML throws XmlException here.
			document.LoadXml(configurationXmlText);

			// Returns null if the document root is not named Connector.
			return document.SelectSingleNode(RoootSettingsElementName);
		}
		/// <summary>
		/// Получить конфигурацию по умолчанию
		/// </summary>
		public static string GetDefaultConfiguration()
		{
			string defaultConfiguration = GetFileText("DefaultConfiguration.xml");
			defaultConfiguration = defaultConfiguration.Replace(AssemblyNamePlaceHolderName,
				GprsConnectorConfiguratorClass.assemblyName);
			return defaultConfiguration;
		}

		/// <summary>
		/// Reads an embedded resource whose manifest name is the Utils namespace plus the file
		/// name, so the file must be embedded under that namespace. For example,
		/// DefaultConfiguration.xml is looked up as
		/// SydeVia.GprsConnectorConfigurator.DefaultConfiguration.xml.
		/// </summary>
		private static string GetFileText(string fileName)
		{
            // GetManifestResourceStream returns null when no resource has that name, and the
            // StreamReader constructor then throws ArgumentNullException.
            using (System.IO.Stream stream = typeof(Utils).Assembly.GetManifestResourceStream(
                typeof(Utils).Namespace + "." + fileName))
            {
			    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
			    {
				    return reader.ReadToEnd();
			    }
            }
		}
	}
}
