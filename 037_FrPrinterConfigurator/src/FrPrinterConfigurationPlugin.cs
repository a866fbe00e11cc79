/*
 * Plugin entry that describes the printer adapter to the host. It places the adapter's settings at
 * a fixed configuration path, supplies a default Printer element, and names the information
 * control and wizard types. Compatibility is decided by FrPrinterConfiguratorClass.
 */
using SydeVia.Xenus.PluginInterface;
using System;
using System.Xml;

namespace FrPrinterConfigurator
{
    public class FrPrinterConfigurationPlugin : IPlugin
    {
        public FrPrinterConfigurationPlugin()
        {
        }

        public bool IsCompatible(System.Xml.XmlNode configurationNode)
        {
            FrPrinterConfiguratorClass configurator = new FrPrinterConfiguratorClass(configurationNode);
            return configurator.IsCompatible();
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
            get { return "FR-принтер."; }
        }

        public string ConfigurationPath
        {
            get { return "configuration/Quavovel/Adapters/Printer"; }
        }

        public XmlNode DefaultConfiguration
        {
            get {
                XmlDocument document = new XmlDocument();
                // With the current assemblyName this yields <Printer
                // assembly="FrPrinter"></Printer>.
                string configuration = "<Printer assembly=\"" + FrPrinterConfiguratorClass.assemblyName + "\">"
                                     + "</Printer>";
                document.InnerXml = configuration;

                // The returned element belongs to a new XmlDocument created on each get.
                return document.SelectSingleNode("Printer");
            }
        }

        public Type InformationControl
        {
            get { return typeof(FrPrinterConfigurationInformer); }
        }

        public Type ImportForm
        {
            // No import form is offered.
            get { return null; }
        }

        public Type ConfigurationForm
        {
            get { return typeof(FrPrinterConfigurationWizard); }
        }
    }
}
