using System.IO;
using System.Xml;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Класс вспомогательных методов: узел настроек принтера и настройки по умолчанию.
	/// </summary>
	public sealed class Utils
	{
		private const string AssemblyNamePlaceHolderName = "@ASSEMBLYNAME-PLACE-HOLDER@";
		public const string RoootSettingsElementName = "Printer";

		private Utils()
		{
		}

		/// <summary>
		/// Корневой узел Printer текста настроек (null, если корень назван иначе).
		/// </summary>
		public static XmlNode GetConfigurationNode(string configurationXmlText)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(configurationXmlText);
			return document.SelectSingleNode(RoootSettingsElementName);
		}

		/// <summary>
		/// Настройки по умолчанию (встроенный ресурс DefaultConfiguration.xml) с именем сборки
		/// принтера.
		/// </summary>
		public static string GetDefaultConfiguration()
		{
			return GetFileText("DefaultConfiguration.xml").Replace(AssemblyNamePlaceHolderName,
				WindowsPrinterConfiguratorClass.assemblyName);
		}

		private static string GetFileText(string fileName)
		{
			using (Stream stream = typeof(Utils).Assembly.GetManifestResourceStream(typeof(Utils).Namespace + "." + fileName))
			using (StreamReader reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
