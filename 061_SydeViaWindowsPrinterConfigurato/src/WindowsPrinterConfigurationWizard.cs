/*
 * A wizard form with one page. The given node is passed to WindowsPrinterConfigurationPage's
 * constructor, and that page becomes the current page.
 */
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Мастер настройки Windows-принтера: одна страница, правящая узел принтера на месте.
	/// </summary>
	public class WindowsPrinterConfigurationWizard : WizardForm
	{
		private System.ComponentModel.IContainer components;

		public WindowsPrinterConfigurationWizard(XmlNode configurationNode)
		{
			components = null;
			InitializeComponent();
			CurrentPage = Add(typeof(WindowsPrinterConfigurationPage), new object[] { configurationNode });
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
