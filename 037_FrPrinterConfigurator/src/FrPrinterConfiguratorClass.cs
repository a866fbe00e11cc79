/*
 * Registers one AssemblyName option that compares any assembly attribute in the node against a
 * pattern built from assemblyName.
 */
using SydeVia.Xenus.Configuration;
using System.Xml;

namespace FrPrinterConfigurator
{
  public class FrPrinterConfiguratorClass : Configurator
  {
    public static string assemblyName = "FrPrinter";

    public FrPrinterConfiguratorClass(XmlNode configurationNode)
      :base(configurationNode)
    {
      AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
    }
  }
}
