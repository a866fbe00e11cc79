/*
 * Recognises switcher configuration sections that belong to the stub adapter by their assembly
 * attribute.
 */
using System;
using System.Xml;

namespace SydeVia.EmptySwitcherConfigurator
{
    public class EmptySwitcherConfiguratorClass : SydeVia.Xenus.Configuration.Configurator
    {
        /// <summary>
        /// The plugin also writes this value into its default configuration node.
        /// </summary>
        public static string assemblyName = "EmptySwitcher";

        public EmptySwitcherConfiguratorClass(XmlNode configurationNode) : base ( configurationNode)
        {
            this.AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
        }

    }
}
