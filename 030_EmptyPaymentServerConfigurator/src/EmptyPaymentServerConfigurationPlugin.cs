/*
 * Registers the empty payment-server adapter with the host's plugin interface. It reports a fixed
 * group, name, description and configuration path, and a default node naming the stub assembly. It
 * supplies the informer control but no import or configuration form. Compatibility is delegated to
 * a configurator built over the given node.
 */
using System;
using System.Xml;

namespace EmptyPaymentServerConfigurator
{
    public class EmptyPaymentServerConfigurationPlugin : SydeVia.Xenus.PluginInterface.IPlugin
    {
        public EmptyPaymentServerConfigurationPlugin()
        {
        }

        #region IPlugin Members

        public bool IsCompatible(System.Xml.XmlNode configurationNode)
        {
            // A new configurator is built on each call, so no state carries over between checks.
            EmptyPaymentServerConfiguratorClass configurator = new EmptyPaymentServerConfiguratorClass(configurationNode);
            return configurator.IsCompatible();
        }
        public bool IsNecessary { get { return true; } }

        public string Group { get { return "Адаптеры"; } }

        public string Name { get { return "Адаптер платежного сервера"; } }

        public string Description { get { return "Заглушка адаптера платежного сервера"; } }

        public string ConfigurationPath { get { return "configuration/Quavovel/Adapters/PaymentServer"; } }

        public XmlNode DefaultConfiguration
        {
            get
            {
                XmlDocument XDoc = new XmlDocument();
                // The attribute value comes from the shared assembly name, which the configurator
                // also matches against, so this default node passes IsCompatible.
                string Xml = "<PaymentServer assembly=\"" + EmptyPaymentServerConfiguratorClass.assemblyName + "\"></PaymentServer>";

                XDoc.InnerXml = Xml;
                return XDoc.SelectSingleNode("PaymentServer");
            }
        }

        public Type InformationControl { get { return typeof(EmptyPaymentServerConfigurationInformer); } }

        public Type ImportForm { get { return null; } }

        public Type ConfigurationForm { get { return null; } }

        #endregion
    }
}
