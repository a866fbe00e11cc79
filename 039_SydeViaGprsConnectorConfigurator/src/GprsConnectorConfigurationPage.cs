/*
 * A wizard page that hosts one configurator control and connects it to an XML configuration node.
 * The constructor hands the node to the control; on Load the page marks itself as the final page
 * and feeds the control, and on a page change it harvests the control's values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SydeVia.Xenus.Wizard;

namespace SydeVia.GprsConnectorConfigurator
{
	public class GprsConnectorConfigurationPage : SydeVia.Xenus.Wizard.WizardPage
	{
		private GprsConnectorConfiguratorInformer gprsConnectorConfiguratorInformer;

		public GprsConnectorConfigurationPage(System.Xml.XmlNode configurationNode)
		{
			InitializeComponent();
			this.gprsConnectorConfiguratorInformer.InitPresentation(configurationNode);
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gprsConnectorConfiguratorInformer = new SydeVia.GprsConnectorConfigurator.GprsConnectorConfiguratorInformer();
			this.SuspendLayout();
			// 
			// gprsConnectorConfiguratorInformer
			// 
			this.gprsConnectorConfiguratorInformer.Location = new System.Drawing.Point(0, 0);
			this.gprsConnectorConfiguratorInformer.Name = "gprsConnectorConfiguratorInformer";
			this.gprsConnectorConfiguratorInformer.ReadOnly = false;
			this.gprsConnectorConfiguratorInformer.Size = new System.Drawing.Size(488, 512);
			this.gprsConnectorConfiguratorInformer.TabIndex = 0;
			// 
			// GprsConnectorConfigurationPage
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.gprsConnectorConfiguratorInformer);
			this.Name = "GprsConnectorConfigurationPage";
			this.Size = new System.Drawing.Size(488, 512);
			this.Load += new System.EventHandler(this.GprsConnectorConfigurationPage_Load);
			this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.GprsConnectorConfigurationPage_PageChange);
			this.ResumeLayout(false);

		}
		#endregion

		private void GprsConnectorConfigurationPage_Load(object sender, System.EventArgs e)
		{
			// The page must be hosted in a WizardForm for this cast to succeed.
			WizardForm form = (WizardForm) this.FindForm();
			form.CancelEnabled = true;
			form.IsFinalPage = true;

			try
			{
				this.gprsConnectorConfiguratorInformer.FeedPresentation();
				this.gprsConnectorConfiguratorInformer.ReadOnly = false;
				// Next is enabled only when feeding succeeds; an ArgumentException skips this line
				// and shows its message instead.
				form.NextEnabled = true;
			}
			catch (System.ArgumentException argException)
			{
				MessageBox.Show(FindForm(), argException.Message, 
					"Ошибка загрузки настроек", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Returns true once the control's values are harvested, or false after any exception,
		/// whose message is shown to the user.
		/// </summary>
		private bool GprsConnectorConfigurationPage_PageChange()
		{
			try
			{
				this.gprsConnectorConfiguratorInformer.HarvestPresentation();
				return true;
			}
			catch(System.Exception exc)
			{
				WizardForm form = (WizardForm) this.FindForm();
				MessageBox.Show(form, exc.Message, 
					"Ошибка сохранения настроек",
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);				
				return false;				
			}
		}
	}
}
