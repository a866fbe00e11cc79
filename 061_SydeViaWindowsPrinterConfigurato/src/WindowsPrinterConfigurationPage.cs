/*
 * A single wizard page that edits a configuration node in place. On Load it marks the wizard as
 * final with Cancel allowed, loads the node into the pane, and then ties Next to the pane's
 * Completed on each Changed. On page change it writes the pane into Settings built from the node
 * and parses the resulting XML again. It then replaces the node's children with the result,
 * leaving the node's own attributes as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Страница мастера: настройки принтера правятся в панели конфигурации и записываются в узел
	/// принтера; атрибуты узла (assembly) остаются.
	/// </summary>
	public class WindowsPrinterConfigurationPage : WizardPage
	{
		private XmlNode configurationNode;
		private ConfigurationPaneCtrl configurationPane;
		private System.ComponentModel.Container components = null;

		public WindowsPrinterConfigurationPage(XmlNode configurationNode)
		{
			InitializeComponent();
			this.configurationNode = configurationNode;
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
			this.configurationPane = new ConfigurationPaneCtrl();
			this.SuspendLayout();
			// 
			// configurationPane
			// 
			this.configurationPane.Dock = DockStyle.Fill;
			this.configurationPane.Name = "configurationPane";
			this.configurationPane.Changed += new EventHandler(this.configurationPane_Changed);
			// 
			// WindowsPrinterConfigurationPage
			// 
			this.Controls.Add(this.configurationPane);
			this.Name = "WindowsPrinterConfigurationPage";
			this.Size = new Size(688, 512);
			this.Load += new EventHandler(this.WindowsPrinterConfigurationPage_Load);
			this.PageChange += new WizardPage.PageChangeHandler(this.WindowsPrinterConfigurationPage_PageChange);
			this.ResumeLayout(false);
		}

		private void WindowsPrinterConfigurationPage_Load(object sender, EventArgs e)
		{
			// The page must be hosted by a WizardForm; otherwise this cast throws
			// InvalidCastException.
			WizardForm form = (WizardForm)FindForm();
			form.CancelEnabled = true;
			form.IsFinalPage = true;
			try
			{
				configurationPane.LoadSettingsFrom(new Settings(configurationNode));
				form.NextEnabled = configurationPane.Completed;
			}
			catch (SettingsException exception)
			{
				MessageBox.Show(form, exception.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// "Готово" доступно, пока все настройки заполнены.
		/// </summary>
		private void configurationPane_Changed(object sender, EventArgs e)
		{
			WizardForm form = FindForm() as WizardForm;
			if (form != null)
				form.NextEnabled = configurationPane.Completed;
		}

		private bool WindowsPrinterConfigurationPage_PageChange()
		{
			try
			{
				// Значение вне допустимого диапазона отвергается настройками принтера
				// (SettingsException), и узел остаётся прежним.
				Settings settings = new Settings(configurationNode);
				configurationPane.SaveSettingsTo(settings);
				XmlNode saved = Utils.GetConfigurationNode(settings.ToXmlString(Utils.RoootSettingsElementName));
				// The old children are removed only after saving and parsing again have succeeded,
				// so any exception before this point leaves the node unchanged.
				while (configurationNode.HasChildNodes)
					configurationNode.RemoveChild(configurationNode.FirstChild);
				// ImportNode is needed because saved belongs to a different XmlDocument than
				// configurationNode.
				foreach (XmlNode child in saved.ChildNodes)
					configurationNode.AppendChild(configurationNode.OwnerDocument.ImportNode(child, true));
				return true;
			}
			catch (Exception exception)
			{
				MessageBox.Show(FindForm(), exception.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
	}
}
