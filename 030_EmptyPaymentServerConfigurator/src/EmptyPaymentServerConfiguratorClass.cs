using System;
using SydeVia.Xenus.Configuration;
using System.Xml;

namespace EmptyPaymentServerConfigurator
{
    public class EmptyPaymentServerConfiguratorClass : Configurator
    {
        /// <summary>
        /// Changing the version or key here changes both the default node and what counts as
        /// compatible.
        /// </summary>
        public static string assemblyName = "EmptyPaymentServerAdapter, Version=0.1.1.518, Culture=neutral, PublicKeyToken=62c1388b3a388f9d";

        public EmptyPaymentServerConfiguratorClass(XmlNode configurationNode)
            : base(configurationNode)
        {
            // Checks the node's assembly attribute against a pattern built from assemblyName.
            AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
        }
    }
}
