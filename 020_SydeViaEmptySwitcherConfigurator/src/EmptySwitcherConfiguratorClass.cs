using System;
using System.Xml;

namespace SydeVia.EmptySwitcherConfigurator
{
    public class EmptySwitcherConfiguratorClass : SydeVia.Xenus.Configuration.Configurator
    {
        public static string assemblyName = "EmptySwitcher, Version=0.1.0.1559, Culture=neutral, PublicKeyToken=0a8755beaa000b08";

        public EmptySwitcherConfiguratorClass(XmlNode configurationNode) : base ( configurationNode)
        {
            // Compatibility checks rely on this option, which ties the section's assembly
            // attribute to assemblyName.
            this.AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
        }

    }
}
