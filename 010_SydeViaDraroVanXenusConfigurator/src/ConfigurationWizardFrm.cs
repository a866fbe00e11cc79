using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.DraroVan.XenusConfigurator
{
	/// <summary>
	/// The bill acceptor's wizard: one page editing the nominal table of the node in place.
	/// </summary>
	public class ConfigurationWizardFrm : WizardForm
	{
		public ConfigurationWizardFrm(XmlNode configurationNode)
		{
			Text = "Адаптер купюро-приемника";
			CurrentPage = Add(typeof(NominalsPage), configurationNode);
		}
	}
}
