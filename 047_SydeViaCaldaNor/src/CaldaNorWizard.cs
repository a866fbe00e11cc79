/*
 * Hosts the editing wizard as a single page: the constructor creates the component container, then
 * adds the manual settings page for the given node and makes it current.
 */
using System.ComponentModel;
using System.Xml;

using SydeVia.Xenus.Wizard;

namespace SydeVia.CaldaNor
{
	public class CaldaNorWizard : WizardForm
	{
		private System.ComponentModel.Container components;

		public CaldaNorWizard(XmlNode configurationNode)
		{
			components = null;
			InitializeComponent();
			CurrentPage = Add(typeof(SolneFenConfigurationManualPage), 
				configurationNode);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
