using System;
using System.IO;
using System.Xml;


namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Вспомогательные методы для работы с конфигурацией.
	/// </summary>
	public sealed class Utils
	{
		#region Константы.

		/// <summary>
		/// This token in the embedded default XML is replaced with the driver assembly name.
		/// </summary>
		private const string AssemblyNamePlaceHolderName = "@ASSEMBLYNAME-PLACE-HOLDER@";
		public const string RoootSettingsElementName = "Switcher";

		#endregion Константы.

		#region Конструкторы / Деструкторы.

		private Utils()
		{
		}

		#endregion Конструкторы / Деструкторы.

		#region Методы.

		/// <summary>
		/// Получить корневой узел настроек из текста конфигурации.
		/// </summary>
		public static XmlNode GetConfigurationNode(string configurationXmlText)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(configurationXmlText);
			// Only a root element named Switcher is found; with any other root element this
			// returns null.
			return document.SelectSingleNode(RoootSettingsElementName);
		}

		/// <summary>
		/// Текст конфигурации по умолчанию с подставленным именем сборки драйвера.
		/// </summary>
		public static string GetDefaultConfiguration()
		{
			string text = GetFileText("DefaultConfiguration.xml");
			// Every occurrence of the placeholder is replaced, so the default always names this
			// exact driver version.
			text = text.Replace(AssemblyNamePlaceHolderName, DumbReleSwitcherConfiguratorClass.assemblyName);
			return text;
		}

		private static string GetFileText(string fileName)
		{
			// The resource name is the namespace plus the file name, so renaming the namespace or
			// the file breaks the lookup.
			using(Stream stream = typeof(Utils).Assembly.GetManifestResourceStream(typeof(Utils).Namespace + "." + fileName))
			{
				using(StreamReader reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		#endregion Методы.
	}
}
