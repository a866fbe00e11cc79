/*
 * Reads the default configuration from an XML resource embedded in this assembly, swaps its
 * placeholder for the assembly name, and parses text down to the BillAcceptor root node.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using SydeVia.Xenus.Wizard;

using Registry = Microsoft.Win32.Registry;
using RegistryValueKind = Microsoft.Win32.RegistryValueKind;
using RegistryKey = Microsoft.Win32.RegistryKey;

namespace SydeVia.DraroVan.XenusConfigurator
{
public sealed class Utils
{
	private const string AssemblyNamePlaceHolderName	= "@ASSEMBLYNAME-PLACE-HOLDER@";
	public const string RoootSettingsElementName		= "BillAcceptor";
	
	private Utils()
	{
	}
	
	public static XmlNode GetConfigurationNode(string configurationXmlText)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(configurationXmlText);
		
		// Returns null when the root element is not named BillAcceptor.
		return xmlDoc.SelectSingleNode(RoootSettingsElementName);
	}

	public static string GetDefaultConfiguration()
	{
		string text = GetFileText("DefaultConfiguration.xml");

		text = text.Replace(AssemblyNamePlaceHolderName, DraroVanConfigurator.assemblyName);

		return text;
	}

	private static string GetFileText(string fileName)
	{
		// The resource name is the namespace, a dot and the file name. A missing resource gives a
		// null stream, which StreamReader rejects.
		using(Stream stream = typeof(Utils).Assembly.GetManifestResourceStream(typeof(Utils).Namespace + "." + fileName))
		{
			using(StreamReader sr = new StreamReader(stream))
			{
				return sr.ReadToEnd();
			}
		}

	}

}
}
