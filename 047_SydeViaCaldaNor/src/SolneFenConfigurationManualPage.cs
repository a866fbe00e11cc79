/*
 * Lets the user edit the four numeric card-acceptor settings on a wizard page. The constructor
 * binds each validating text box to its option on a CaldaNorClass held in a field. On Load the
 * page fills the boxes and enables Next. On a page change it harvests the boxes back, and if that
 * throws it shows the error and returns false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using SydeVia.Xenus.Wizard;
using SydeVia.Xenus.Configuration;

namespace SydeVia.CaldaNor
{
	public class SolneFenConfigurationManualPage : WizardPage
	{
		private System.Windows.Forms.Label label1;
		private BorderLineControl borderLineControl1;
		private System.Windows.Forms.Label label_CheckCardSamplingTime;
		private System.Windows.Forms.Label label_AuthorizationTimeout;
		private System.Windows.Forms.Label label_WaitCardTimeout;
		private System.Windows.Forms.Label label_PurseNumber;
		private SydeVia.Xenus.Configuration.ValidatingTextBox 
			validatingTextBox_PurseNumber;
		private SydeVia.Xenus.Configuration.ValidatingTextBox 
			validatingTextBox_WaitCardTimeout;
		private SydeVia.Xenus.Configuration.ValidatingTextBox 
			validatingTextBox_AuthorizationTimeout;
		private SydeVia.Xenus.Configuration.ValidatingTextBox 
			validatingTextBox_CheckCardSamplingTime;

		/// <summary>
		/// Kept as a field because Load and PageChange both use the instance whose presenters the
		/// constructor bound.
		/// </summary>
		private CaldaNorClass configurator;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SolneFenConfigurationManualPage(XmlNode configurationNode)
		{
			InitializeComponent();

			configurator = 
				new CaldaNorClass(configurationNode);
			configurator.SetPresenter("PurseNumber", new
				ValidatingTextBoxPresenter(validatingTextBox_PurseNumber));
			configurator.SetPresenter("WaitCardTimeout", new
				ValidatingTextBoxPresenter(validatingTextBox_WaitCardTimeout));
			configurator.SetPresenter("AuthorizationTimeout", new
				ValidatingTextBoxPresenter(validatingTextBox_AuthorizationTimeout));
			configurator.SetPresenter("CheckCardSamplingTime", new
				ValidatingTextBoxPresenter(validatingTextBox_CheckCardSamplingTime));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The labels take tab indices 4 to 7 and the boxes 8 to 11, so tabbing moves through the
		/// boxes top to bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.borderLineControl1 = new SydeVia.Xenus.Wizard.BorderLineControl();
			this.label_CheckCardSamplingTime = new System.Windows.Forms.Label();
			this.label_AuthorizationTimeout = new System.Windows.Forms.Label();
			this.label_WaitCardTimeout = new System.Windows.Forms.Label();
			this.label_PurseNumber = new System.Windows.Forms.Label();
			this.validatingTextBox_PurseNumber = 
				new SydeVia.Xenus.Configuration.ValidatingTextBox();
			this.validatingTextBox_WaitCardTimeout = 
				new SydeVia.Xenus.Configuration.ValidatingTextBox();
			this.validatingTextBox_AuthorizationTimeout = 
				new SydeVia.Xenus.Configuration.ValidatingTextBox();
			this.validatingTextBox_CheckCardSamplingTime = 
				new SydeVia.Xenus.Configuration.ValidatingTextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(328, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Измение настроек картоприемника.";
			// 
			// borderLineControl1
			// 
			this.borderLineControl1.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.borderLineControl1.Location = new System.Drawing.Point(0, 32);
			this.borderLineControl1.Name = "borderLineControl1";
			this.borderLineControl1.Size = new System.Drawing.Size(326, 3);
			this.borderLineControl1.TabIndex = 1;
			// 
			// label_CheckCardSamplingTime
			// 
			this.label_CheckCardSamplingTime.Location = 
				new System.Drawing.Point(8, 112);
			this.label_CheckCardSamplingTime.Name = "label_CheckCardSamplingTime";
			this.label_CheckCardSamplingTime.Size = 
				new System.Drawing.Size(144, 24);
			this.label_CheckCardSamplingTime.TabIndex = 7;
			this.label_CheckCardSamplingTime.Text = 
				"CheckCardSamplingTime:";
			// 
			// label_AuthorizationTimeout
			// 
			this.label_AuthorizationTimeout.Location = 
				new System.Drawing.Point(8, 88);
			this.label_AuthorizationTimeout.Name = "label_AuthorizationTimeout";
			this.label_AuthorizationTimeout.Size = new System.Drawing.Size(144, 24);
			this.label_AuthorizationTimeout.TabIndex = 6;
			this.label_AuthorizationTimeout.Text = "AuthorizationTimeout:";
			// 
			// label_WaitCardTimeout
			// 
			this.label_WaitCardTimeout.Location = new System.Drawing.Point(8, 64);
			this.label_WaitCardTimeout.Name = "label_WaitCardTimeout";
			this.label_WaitCardTimeout.Size = new System.Drawing.Size(144, 24);
			this.label_WaitCardTimeout.TabIndex = 5;
			this.label_WaitCardTimeout.Text = "WaitCardTimeout:";
			// 
			// label_PurseNumber
			// 
			this.label_PurseNumber.Location = new System.Drawing.Point(8, 40);
			this.label_PurseNumber.Name = "label_PurseNumber";
			this.label_PurseNumber.Size = new System.Drawing.Size(144, 24);
			this.label_PurseNumber.TabIndex = 4;
			this.label_PurseNumber.Text = "PurseNumber:";
			// 
			// validatingTextBox_PurseNumber
			// 
			this.validatingTextBox_PurseNumber.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.validatingTextBox_PurseNumber.Location = 
				new System.Drawing.Point(152, 40);
			this.validatingTextBox_PurseNumber.Name = 
				"validatingTextBox_PurseNumber";
			this.validatingTextBox_PurseNumber.Regex = "";
			this.validatingTextBox_PurseNumber.Size = new System.Drawing.Size(174, 20);
			this.validatingTextBox_PurseNumber.TabIndex = 8;
			// 
			// validatingTextBox_WaitCardTimeout
			// 
			this.validatingTextBox_WaitCardTimeout.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.validatingTextBox_WaitCardTimeout.Location = 
				new System.Drawing.Point(152, 64);
			this.validatingTextBox_WaitCardTimeout.Name = 
				"validatingTextBox_WaitCardTimeout";
			this.validatingTextBox_WaitCardTimeout.Regex = "";
			this.validatingTextBox_WaitCardTimeout.Size = new System.Drawing.Size(174, 20);
			this.validatingTextBox_WaitCardTimeout.TabIndex = 9;
			// 
			// validatingTextBox_AuthorizationTimeout
			// 
			this.validatingTextBox_AuthorizationTimeout.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.validatingTextBox_AuthorizationTimeout.Location = 
				new System.Drawing.Point(152, 88);
			this.validatingTextBox_AuthorizationTimeout.Name = 
				"validatingTextBox_AuthorizationTimeout";
			this.validatingTextBox_AuthorizationTimeout.Regex = "";
			this.validatingTextBox_AuthorizationTimeout.Size = 
				new System.Drawing.Size(174, 20);
			this.validatingTextBox_AuthorizationTimeout.TabIndex = 10;
			// 
			// validatingTextBox_CheckCardSamplingTime
			// 
			this.validatingTextBox_CheckCardSamplingTime.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.validatingTextBox_CheckCardSamplingTime.Location = 
				new System.Drawing.Point(152, 112);
			this.validatingTextBox_CheckCardSamplingTime.Name = 
				"validatingTextBox_CheckCardSamplingTime";
			this.validatingTextBox_CheckCardSamplingTime.Regex = "";
			this.validatingTextBox_CheckCardSamplingTime.Size = 
				new System.Drawing.Size(174, 20);
			this.validatingTextBox_CheckCardSamplingTime.TabIndex = 11;
			// 
			// SolneFenConfigurationManualPage
			// 
			this.Controls.Add(this.validatingTextBox_CheckCardSamplingTime);
			this.Controls.Add(this.validatingTextBox_AuthorizationTimeout);
			this.Controls.Add(this.validatingTextBox_WaitCardTimeout);
			this.Controls.Add(this.validatingTextBox_PurseNumber);
			this.Controls.Add(this.label_CheckCardSamplingTime);
			this.Controls.Add(this.label_AuthorizationTimeout);
			this.Controls.Add(this.label_WaitCardTimeout);
			this.Controls.Add(this.label_PurseNumber);
			this.Controls.Add(this.borderLineControl1);
			this.Controls.Add(this.label1);
			this.Name = "SolneFenConfigurationManualPage";
			this.Size = new System.Drawing.Size(328, 216);
			this.Load += new System.EventHandler(this.SolneFenConfigurationManualPage_Load);
			this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.SolneFenConfigurationManualPage_PageChange);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// This handler works on the hosting form through FindForm, so the values are fed here on
		/// Load rather than in the constructor.
		/// </summary>
		private void SolneFenConfigurationManualPage_Load(object sender, System.EventArgs e)
		{
			WizardForm wizardForm = (WizardForm)FindForm();
			wizardForm.CancelEnabled = true;
			wizardForm.IsFinalPage = true;
			
			try
			{
				configurator.FeedPresentation();
				// Next is enabled only after the values loaded. On an ArgumentException it is left
				// as it was, and the user sees the message instead.
				wizardForm.NextEnabled = true;
			}
			catch(ArgumentException e1)
			{
				MessageBox.Show(FindForm(), e1.Message, 
					"Ошибка загрузки настроек", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns true once HarvestPresentation completes. Any exception, not only an
		/// ArgumentException, is shown in a message box and yields false.
		/// </summary>
		private bool SolneFenConfigurationManualPage_PageChange()
		{
			try
			{
				configurator.HarvestPresentation();
				return true;
			}
			catch(Exception e1)
			{
				WizardForm wizardForm = (WizardForm)FindForm();
				MessageBox.Show(wizardForm, e1.Message, 
					"Ошибка сохранения настроек", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
		}
	}
}
