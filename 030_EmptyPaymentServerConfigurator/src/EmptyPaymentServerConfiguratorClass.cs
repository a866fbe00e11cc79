using System;
using SydeVia.Xenus.Configuration;
using System.Xml;

namespace EmptyPaymentServerConfigurator
{
    public class EmptyPaymentServerConfiguratorClass : Configurator
    {
        /// <summary>
        /// Changing the name here changes both the default node and what counts as
        /// compatible.
        /// </summary>
        public static string assemblyName = "EmptyPaymentServerAdapter";

        public EmptyPaymentServerConfiguratorClass(XmlNode configurationNode)
            : base(configurationNode)
        {
            // Checks the node's assembly attribute against a pattern built from assemblyName.
            AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
        }
    }
}
