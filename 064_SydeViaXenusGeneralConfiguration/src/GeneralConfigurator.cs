using System.Xml;
using SydeVia.Xenus.Configuration;

namespace SydeVia.Xenus.GeneralConfigurationPlugin
{
	/// <summary>
	/// The options of the service's Settings node: the terminal parameters, the front end's
	/// executable and the cash box capacity, all required, as the service reads them.
	/// </summary>
	public class GeneralConfigurator : Configurator
	{
		public static readonly string[] OptionNames = new string[]
		{
			"CompanyName", "CompanyINN", "CompanyAddress", "CompanyPhone", "CompanyWWW",
			"TerminalNumber", "TerminalAddress", "FrontEndExecutable", "CashBoxCapacity"
		};

		public GeneralConfigurator(XmlNode configurationNode) : base(configurationNode)
		{
			AddOption("CompanyName", "TerminalParameters/CompanyName", ".*");
			AddOption("CompanyINN", "TerminalParameters/CompanyINN", ".*");
			AddOption("CompanyAddress", "TerminalParameters/CompanyAddress", ".*");
			AddOption("CompanyPhone", "TerminalParameters/CompanyPhone", ".*");
			AddOption("CompanyWWW", "TerminalParameters/CompanyWWW", ".*");
			AddOption("TerminalNumber", "TerminalParameters/TerminalNumber", @"^\d+$");
			AddOption("TerminalAddress", "TerminalParameters/TerminalAddress", ".*");
			AddOption("FrontEndExecutable", "FrontEndExecutable", ".+");
			AddOption("CashBoxCapacity", "CashBoxCapacity", @"^\d+$");
		}
	}
}
