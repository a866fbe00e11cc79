using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
	/// <summary>
	/// Summary description for CrossBoardSwitcherConfiguratorPage.
	/// </summary>
	public class CrossBoardSwitcherConfiguratorPage : WizardPage
	{
		private CrossBoardSwitcherConfiguratorInformer crossBoardSwitcherConfiguratorInformer1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// </summary>
		/// <param name="configurationNode">
		/// Узел XML с конфигурацией устройства
		/// </param>
		public CrossBoardSwitcherConfiguratorPage(XmlNode configurationNode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Only the configuration is bound here; values are shown in the Load handler, and
			// until then the designer keeps the informer read-only.
			crossBoardSwitcherConfiguratorInformer1.
				InitPresentation (configurationNode);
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.crossBoardSwitcherConfiguratorInformer1 = new CrossBoardSwitcherConfiguratorInformer();
            this.SuspendLayout();
            // 
            // crossBoardSwitcherConfiguratorInformer1
            // 
            this.crossBoardSwitcherConfiguratorInformer1.Location = new System.Drawing.Point(0, 0);
            this.crossBoardSwitcherConfiguratorInformer1.Name = "crossBoardSwitcherConfiguratorInformer1";
            this.crossBoardSwitcherConfiguratorInformer1.ReadOnly = true;
            this.crossBoardSwitcherConfiguratorInformer1.Size = new System.Drawing.Size(392, 384);
            this.crossBoardSwitcherConfiguratorInformer1.TabIndex = 0;
            // 
            // CrossBoardSwitcherConfiguratorPage
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.crossBoardSwitcherConfiguratorInformer1);
            this.Name = "CrossBoardSwitcherConfiguratorPage";
            this.Size = new System.Drawing.Size(408, 408);
            this.Load += new System.EventHandler(this.CrossBoardSwitcherConfiguratorPage_Load);
            this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.CrossBoardSwitcherConfiguratorPage_PageChange);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Возникшие также при порождении новой страницы (но после ее
		/// инициализации)
		/// </summary>
		private void CrossBoardSwitcherConfiguratorPage_Load(object sender, System.EventArgs e)
		{
			// Выбор вариантов навигации в Мастере
			WizardForm wizard = (WizardForm) this.FindForm();
			wizard.CancelEnabled = true;
			wizard.IsFinalPage = true;

			try
			{
				// Editing and Next are enabled only if the values load; on an ArgumentException
				// the page stays read-only, and other exceptions are not caught here.
				crossBoardSwitcherConfiguratorInformer1.FeedPresentation ();
				crossBoardSwitcherConfiguratorInformer1.ReadOnly = false;
				wizard.NextEnabled = true;
			}
			catch (ArgumentException exc)
			{
				MessageBox.Show (this.FindForm(), exc.Message, "Ошибка загрузки настроек", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Сохранить выбранные установки
		/// </summary>
		private bool CrossBoardSwitcherConfiguratorPage_PageChange()
		{
			try
			{
				// Any failure while collecting the values, including a bad interval, is shown to
				// the user and reported as false instead of propagating.
				crossBoardSwitcherConfiguratorInformer1.HarvestPresentation ();
				return true;
			}
			catch (Exception exc)
			{
				WizardForm wizard = (WizardForm) this.FindForm();
				MessageBox.Show (wizard, exc.Message, "Ошибка сохранения настроек", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
	}
}
