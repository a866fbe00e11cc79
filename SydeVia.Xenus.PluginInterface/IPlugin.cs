using System;
using System.Xml;

namespace SydeVia.Xenus.PluginInterface
{
	/// <summary>
	/// A configurator plug-in of Xenus: it owns one node of the service's configuration file
	/// (ConfigurationPath), shows it (InformationControl) and edits it (ConfigurationForm).
	/// Xenus creates the first type of a plug-in assembly that implements it.
	/// </summary>
	public interface IPlugin
	{
		bool IsCompatible(XmlNode configurationNode);
		bool IsNecessary { get; }
		string Group { get; }
		string Name { get; }
		string Description { get; }
		string ConfigurationPath { get; }
		XmlNode DefaultConfiguration { get; }
		Type InformationControl { get; }
		Type ImportForm { get; }
		Type ConfigurationForm { get; }
	}
}
