/*
 * Wizard page that hosts the relay informer and connects it to the wizard's life cycle. The
 * constructor binds the informer to the configuration node, Load pushes the stored values into it
 * and opens it for editing, and PageChange harvests the edits back into XML. Load also sets this
 * page as the final one with Cancel enabled.
 */
using System;
using System.Windows.Forms;
using SydeVia.Xenus.Wizard;
using System.Xml;
using SydeVia.Xenus.Configuration;


namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Страница конфигуратора для переключателя реле
	/// </summary>
	public class DumbReleSwitcherConfiguratorPage : WizardPage
	{
    private DumbReleSwitcherConfiguratorInformer dumbReleSwitcherConfiguratorInformer;
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DumbReleSwitcherConfiguratorPage( System.Xml.XmlNode configurationNode )
		{
			// Требуется для поддержки конструктора форм Windows Forms.
			InitializeComponent();
      // InitializeComponent built the informer through its parameterless constructor, so the XML
      // binding has to be added here; values are shown only later, in Load.
      dumbReleSwitcherConfiguratorInformer.InitPresentation( configurationNode);
		}

		/// <summary>
		/// Освободить все используемые ресурсы.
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

		#region Код, автоматически созданный конструктором форм Windows
		/// <summary>
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
      this.dumbReleSwitcherConfiguratorInformer = new SydeVia.DumbReleSwitcherConfigurator.DumbReleSwitcherConfiguratorInformer();
      this.SuspendLayout();
      // 
      // dumbReleSwitcherConfiguratorInformer
      // 
      this.dumbReleSwitcherConfiguratorInformer.Location = new System.Drawing.Point(0, 0);
      this.dumbReleSwitcherConfiguratorInformer.Name = "dumbReleSwitcherConfiguratorInformer";
      this.dumbReleSwitcherConfiguratorInformer.ReadOnly = true;
      this.dumbReleSwitcherConfiguratorInformer.Size = new System.Drawing.Size(392, 232);
      this.dumbReleSwitcherConfiguratorInformer.TabIndex = 0;
      // 
      // DumbReleSwitcherConfiguratorPage
      // 
      this.Controls.Add(this.dumbReleSwitcherConfiguratorInformer);
      this.Name = "DumbReleSwitcherConfiguratorPage";
      this.Size = new System.Drawing.Size(616, 440);
      this.Load += new System.EventHandler(this.DumbReleSwitcherConfiguratorPage_Load);
      this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.DumbReleSwitcherConfiguratorPage_PageChange);
      this.ResumeLayout(false);
    }
		#endregion

    private void DumbReleSwitcherConfiguratorPage_Load(object sender, System.EventArgs e)
    {
      // The cast assumes the page is hosted by a WizardForm.
      WizardForm wizardForm = (WizardForm)FindForm();
      wizardForm.CancelEnabled = true;
      wizardForm.IsFinalPage = true;

      try 
      {
        dumbReleSwitcherConfiguratorInformer.FeedPresentation();
        // Editing is opened and Next enabled only after the feed succeeded; on an
        // ArgumentException the informer stays read-only.
        dumbReleSwitcherConfiguratorInformer.ReadOnly = false;
        wizardForm.NextEnabled = true;
      }
      catch ( ArgumentException exc ) 
      {
        MessageBox.Show( this.FindForm(), exc.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
    }

    private bool DumbReleSwitcherConfiguratorPage_PageChange()
    {
      try
      {
        // Returning false reports to the wizard that saving failed, after the error has been shown
        // to the user.
        dumbReleSwitcherConfiguratorInformer.HarvestPresentation();
      }
      catch ( Exception exc ) 
      {
        WizardForm wizardForm = (WizardForm)FindForm();
        MessageBox.Show( wizardForm, exc.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error );
        return false;
      }
      return true;
    }
	}
}
