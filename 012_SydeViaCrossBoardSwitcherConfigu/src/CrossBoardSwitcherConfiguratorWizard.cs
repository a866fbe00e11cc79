using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;
using SydeVia.Xenus.Configuration;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
	/// <summary>
	/// Summary description for CrossBoardSwitcherConfiguratorWizard.
	/// </summary>
	public class CrossBoardSwitcherConfiguratorWizard : WizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Инициализация мастера
		/// </summary>
		/// <param name="configurationNode">
		/// Узел XML с конфигурацией мастера
		/// </param>
		public CrossBoardSwitcherConfiguratorWizard(XmlNode configurationNode)
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;
			// After the designer setup, the start page is built by Add from its type with
			// configurationNode as the only constructor argument, so
			// CrossBoardSwitcherConfiguratorPage must keep a constructor taking a single XmlNode.
			InitializeComponent();
			
			// Задать начальную страницу мастера
			CurrentPage = Add (typeof (CrossBoardSwitcherConfiguratorPage), 
				new object [] {configurationNode});
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
	}
}
