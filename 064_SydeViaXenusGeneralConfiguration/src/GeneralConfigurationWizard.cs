using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.Xenus.GeneralConfigurationPlugin
{
	/// <summary>
	/// The general settings' wizard: one page editing the node in place.
	/// </summary>
	public class GeneralConfigurationWizard : WizardForm
	{
		public GeneralConfigurationWizard(XmlNode configurationNode)
		{
			Text = "Общие настройки";
			CurrentPage = Add(typeof(GeneralConfigurationPage), configurationNode);
		}
	}
}
