/*
 * Reads the default settings XML embedded in this assembly, replaces a placeholder token with the
 * assembly name, and parses the text to return its root Switcher element.
 */
using System;
using System.IO;
using System.Xml;
using System.Resources;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
    public sealed class Utils
	{
        private const string AssemblyNamePlaceHolderName = "@ASSEMBLYNAME-PLACE-HOLDER@";
        public const string RoootSettingsElementName = "Switcher";

		private Utils()
		{
		}

		public static XmlNode GetConfigurationNode(string configurationXmlText)
		{
			XmlDocument document = new XmlDocument();
			// Malformed text makes LoadXml throw XmlException.
			document.LoadXml(configurationXmlText);
			// Returns null when the root element is not named Switcher.
			return document.SelectSingleNode(Utils.RoootSettingsElementName);
		}

		public static string GetDefaultConfiguration()
		{
			string result = GetFileText("DefaultConfiguration.xml");
			result = result.Replace(AssemblyNamePlaceHolderName, CrossBoardSwitcherConfiguratorClass.assemblyName);
			return result;
        }

        private static string GetFileText(string fileName)
        {
            // For example, the name becomes
            // SydeVia.CrossBoardSwitcherConfigurator.DefaultConfiguration.xml. If no resource
            // matches, the stream is null and the StreamReader constructor throws
            // ArgumentNullException.
            using (Stream stream = typeof(Utils).Assembly.GetManifestResourceStream(typeof(Utils).Namespace + "." + fileName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
