/*
 * Wraps an editable GeneralConfigurationInformer as a wizard page: the constructor binds it to the
 * node, Load fills the boxes and marks the page final, and leaving the page writes the boxes back,
 * keeping the page open on any failure.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.Xenus.GeneralConfigurationPlugin
{
	/// <summary>
	/// The wizard's only page: the informer made editable.
	/// </summary>
	public class GeneralConfigurationPage : WizardPage
	{
		private GeneralConfigurationInformer generalConfigurationInformer1;

		public GeneralConfigurationPage(XmlNode configurationNode)
		{
			InitializeComponent();
			generalConfigurationInformer1.InitPresentation(configurationNode);
		}

		private void InitializeComponent()
		{
			this.generalConfigurationInformer1 = new GeneralConfigurationInformer();
			this.SuspendLayout();
			this.generalConfigurationInformer1.Location = new System.Drawing.Point(0, 0);
			this.generalConfigurationInformer1.Name = "generalConfigurationInformer1";
			this.Controls.Add(this.generalConfigurationInformer1);
			this.Name = "GeneralConfigurationPage";
			this.Size = new System.Drawing.Size(408, 272);
			this.Load += new System.EventHandler(this.GeneralConfigurationPage_Load);
			this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.GeneralConfigurationPage_PageChange);
			this.ResumeLayout(false);
		}

		private void GeneralConfigurationPage_Load(object sender, EventArgs e)
		{
			// Needs a hosting WizardForm for the properties below.
			WizardForm wizard = (WizardForm)this.FindForm();
			wizard.CancelEnabled = true;
			wizard.IsFinalPage = true;
			try
			{
				generalConfigurationInformer1.FeedPresentation();
				// Editing and Next turn on only after the values load; on an ArgumentException
				// both stay off and only Cancel remains usable.
				generalConfigurationInformer1.ReadOnly = false;
				wizard.NextEnabled = true;
			}
			catch (ArgumentException exc)
			{
				MessageBox.Show(wizard, exc.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private bool GeneralConfigurationPage_PageChange()
		{
			try
			{
				generalConfigurationInformer1.HarvestPresentation();
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(this.FindForm(), exc.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
	}
}
