/*
 * Defines the option set for one card-acceptor configuration node: an assembly attribute checked
 * against a pattern built from assemblyName, and four settings whose values must be digits only.
 */
using System.Xml;

using SydeVia.Xenus.Configuration;

namespace SydeVia.CaldaNor
{
	public class CaldaNorClass : Configurator
	{
		public CaldaNorClass(XmlNode configurationNode) 
			: base(configurationNode)
		{
			AddOption("AssemblyName", "//@assembly", 
				nameToRegex(assemblyName), true);
			AddOption("PurseNumber", "PurseNumber", @"^\d+$");
			AddOption("WaitCardTimeout", "WaitCardTimeout", @"^\d+$");
			AddOption("AuthorizationTimeout", "AuthorizationTimeout", @"^\d+$");
			AddOption("CheckCardSamplingTime", "CheckCardSamplingTime", @"^\d+$");
		}
		
		/// <summary>
		/// CaldaNorPlugin.DefaultConfiguration also reads this value, so the default assembly
		/// attribute equals it.
		/// </summary>
		public static string assemblyName = "SolneFen";  
	}
}
