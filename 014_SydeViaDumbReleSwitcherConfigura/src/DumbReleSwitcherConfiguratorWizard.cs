using System.ComponentModel;
using SydeVia.Xenus.Wizard;


namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Summary description for DumbReleSwitcherWizard.
	/// </summary>
	public class DumbReleSwitcherConfiguratorWizard : WizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the wizard around the given configuration node.
		/// </summary>
		public DumbReleSwitcherConfiguratorWizard( System.Xml.XmlNode configurationNode)
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;
			InitializeComponent();
			// The wizard has a single page, created from the page type with the configuration node
			// and made the current page.
			CurrentPage = Add( typeof(DumbReleSwitcherConfiguratorPage), configurationNode);
			
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
