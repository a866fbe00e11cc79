/*
 * Describes a stub technical-server adapter to the host configuration tool through fixed metadata,
 * a default XML node and a compatibility check. The default node and the check both take the
 * adapter's assembly name from the static field, so they stay in step. No import or configuration
 * form is offered; only an information control is.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using SydeVia.Xenus.PluginInterface;
using SydeVia.Xenus.Configuration;

namespace EmptyTechnicalServerConfigurator
{
	public class EmptyTechnicalServerConfigurationPlugin : IPlugin
	{
		public EmptyTechnicalServerConfigurationPlugin()
			:
			base()
		{
		}
		public bool IsCompatible(XmlNode configurationNode)
		{
			// A fresh configurator is built from the given node on every call, so no state is kept
			// between checks.
			EmptyTechnicalServerConfiguratorClass configurator = new EmptyTechnicalServerConfiguratorClass(configurationNode);
			return configurator.IsCompatible();
		}
		public bool IsNecessary { get { return true; } }
		public string Group { get { return "Адаптеры"; } }
		public string Name { get { return "Адаптер сервера технического мониторинга."; } }
		public string Description { get { return "Заглушка адаптера сервера технического мониторинга."; } }
		public string ConfigurationPath { get { return "configuration/Quavovel/Adapters/TechnicalServer"; } }
		public XmlNode DefaultConfiguration
		{
			get
			{
				// Сгенерировать пустую конфигурацию.
				XmlDocument document = new XmlDocument();

				// The assembly attribute comes from the shared static name, so this default node
				// matches the pattern registered for "//@assembly".
				string xml = @"<TechnicalServer assembly=""" + EmptyTechnicalServerConfiguratorClass.assemblyName + @"""></TechnicalServer>";
				document.LoadXml(xml);
				// Returns the root element of the new document rather than the document itself.
				return document.SelectSingleNode(@"TechnicalServer");
			}
		}
		public Type InformationControl { get { return typeof(EmptyTechnicalServerConfigurationInformer); } }
		public Type ImportForm { get { return null; } }
		public Type ConfigurationForm { get { return null; } }
	}
	public class EmptyTechnicalServerConfiguratorClass : Configurator
	{
		public EmptyTechnicalServerConfiguratorClass(XmlNode configurationNode)
			:
			base(configurationNode)
		{
			// Registers the assembly attribute, found anywhere under the node, against a pattern
			// built from assemblyName.
			this.AddOption("AssemblyName", "//@assembly", this.nameToRegex(assemblyName), true);
		}
		/// <summary>
		/// The simple name of the adapter assembly. It feeds both the default
		/// configuration and the compatibility option, so a change here affects both.
		/// </summary>
		public static string assemblyName = @"EmptyTechnicalServerAdapter";
	}
}
