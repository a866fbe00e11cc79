/*
 * Read-only view of a configuration node: a caption above a ReadOnly configuration pane loaded
 * from the node. A SettingsException is shown in a message box instead of being thrown.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Настройки Windows-принтера только для просмотра: документ, пустая, текстовая, штрих-код и
	/// графическая строки.
	/// </summary>
	public class WindowsPrinterConfigurationInformer : UserControl
	{
		private Label label1;
		private ConfigurationPaneCtrl configurationPane;
		private System.ComponentModel.Container components = null;

		public WindowsPrinterConfigurationInformer(XmlNode configurationNode)
		{
			InitializeComponent();
			try
			{
				configurationPane.LoadSettingsFrom(new Settings(configurationNode));
			}
			catch (SettingsException exception)
			{
				// Inside the constructor the control has no parent yet, so FindForm returns null
				// and the box opens without an owner.
				MessageBox.Show(FindForm(), exception.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.configurationPane = new ConfigurationPaneCtrl();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = DockStyle.Top;
			this.label1.Name = "label1";
			this.label1.Size = new Size(688, 24);
			this.label1.Text = "Адаптер Windows-принтера.";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// configurationPane
			// 
			this.configurationPane.Dock = DockStyle.Fill;
			this.configurationPane.Name = "configurationPane";
			this.configurationPane.ReadOnly = true;
			// 
			// WindowsPrinterConfigurationInformer
			// 
			this.Controls.Add(this.configurationPane);
			this.Controls.Add(this.label1);
			this.Name = "WindowsPrinterConfigurationInformer";
			this.Size = new Size(688, 536);
			this.ResumeLayout(false);
		}
	}
}
