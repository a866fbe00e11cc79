using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.GprsConnectorConfigurator
{
	/// <summary>
	/// Мастер настройки GPRS-коннектора: одна страница, правящая узел конфигурации на месте.
	/// </summary>
	public class GprsConnectorConfiguratorWizard : WizardForm
	{
		private System.ComponentModel.IContainer components;

		public GprsConnectorConfiguratorWizard(XmlNode configurationNode)
		{
			components = null;
			InitializeComponent();

			// Задать начальную страницу мастера
			CurrentPage = Add(typeof(GprsConnectorConfigurationPage), new object[] { configurationNode });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
