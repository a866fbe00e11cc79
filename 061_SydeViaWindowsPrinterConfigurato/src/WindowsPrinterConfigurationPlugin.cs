/*
 * Describes the printer adapter to the host. It is a required plug-in in the adapters group for
 * the Adapters/Printer slot, with defaults from the embedded resource,
 * WindowsPrinterConfigurationInformer as its read-only view, the wizard as its editor, and no
 * import form.
 */
using System;
using System.Xml;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Настройка адаптера Windows-принтера (SydeVia.WindowsPrinter) в слоте Adapters/Printer.
	/// </summary>
	public class WindowsPrinterConfigurationPlugin : IPlugin
	{
		public WindowsPrinterConfigurationPlugin()
		{
		}

		#region IPlugin Members
		public bool IsCompatible(XmlNode configurationNode)
		{
			if (configurationNode == null)
			{
				throw new ArgumentNullException("configurationNode");
			}
			// WindowsPrinterConfiguratorClass checks the assembly attribute and the five settings
			// sections.
			return new WindowsPrinterConfiguratorClass(configurationNode).IsCompatible();
		}

		public bool IsNecessary
		{
			get { return true; }
		}

		public string Group
		{
			get { return "Адаптеры"; }
		}

		public string Name
		{
			get { return "Адаптер принтера."; }
		}

		public string Description
		{
			get { return "Windows-принтер."; }
		}

		public string ConfigurationPath
		{
			get { return "configuration/Quavovel/Adapters/Printer"; }
		}

		public XmlNode DefaultConfiguration
		{
			// Each read parses the resource into a new XmlDocument, so every caller gets its own
			// node.
			get { return Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()); }
		}

		public Type InformationControl
		{
			get { return typeof(WindowsPrinterConfigurationInformer); }
		}

		public Type ImportForm
		{
			get { return null; }
		}

		public Type ConfigurationForm
		{
			get { return typeof(WindowsPrinterConfigurationWizard); }
		}
		#endregion
	}
}
