using System.Xml;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;
using System.ComponentModel;

namespace SydeVia.KeypadConfigurator
{
	/// <summary>
	/// Wizard for manual setup, holding a single page.
	/// </summary>
	public class KeypadConfiguratorWizard : SydeVia.Xenus.Wizard.WizardForm
	{
		private System.ComponentModel.IContainer components;

		#region Конструктор

		public KeypadConfiguratorWizard(XmlNode configurationNode)
		{
			components = null;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The manual page is added with the same configuration node and made current, so the
			// wizard opens directly on it.
			CurrentPage = Add(typeof(KeypadConfiguratorManualPage), configurationNode);
		}

		#endregion

		#region Вспомогательные функции

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The null check keeps Dispose safe even if InitializeComponent never assigned a
				// container.
				if(components != null)
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#endregion
	}
}
