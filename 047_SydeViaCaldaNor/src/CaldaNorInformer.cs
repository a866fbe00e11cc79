/*
 * Shows a configuration node's four numeric settings in read-only text boxes. The constructor
 * builds the controls first. It then binds each text box to its option through a CaldaNorClass. It
 * calls FeedPresentation only after all four presenters are set.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using SydeVia.Xenus.Configuration;

namespace SydeVia.CaldaNor
{
	public class CaldaNorInformer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label_PurseNumber;
		private System.Windows.Forms.Label label_WaitCardTimeout;
		private System.Windows.Forms.Label label_AuthorizationTimeout;
		private System.Windows.Forms.Label label_CheckCardSamplingTime;
		private System.Windows.Forms.TextBox textBox_PurseNumber;
		private System.Windows.Forms.TextBox textBox_WaitCardTimeout;
		private System.Windows.Forms.TextBox textBox_AuthorizationTimeout;
		private System.Windows.Forms.TextBox textBox_CheckCardSamplingTime;

		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CaldaNorInformer(XmlNode configurationNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The configurator is a local, so no reference to it is kept after the constructor
			// returns; the boxes show the values read at construction.
			CaldaNorClass configurator = 
				new CaldaNorClass(configurationNode);
			configurator.SetPresenter("PurseNumber", 
				new ControlPresenter(textBox_PurseNumber));
			configurator.SetPresenter("WaitCardTimeout", 
				new ControlPresenter(textBox_WaitCardTimeout));
			configurator.SetPresenter("AuthorizationTimeout", 
				new ControlPresenter(textBox_AuthorizationTimeout));
			configurator.SetPresenter("CheckCardSamplingTime", 
				new ControlPresenter(textBox_CheckCardSamplingTime));
			// Unlike on the wizard page, any exception from this call is not caught and escapes
			// the constructor.
			configurator.FeedPresentation();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Windows.Forms.Designer - auto generated code
		/// <summary>
		/// The text boxes are read-only and anchored left and right, so they stretch with the
		/// control's width. The labels sit in a column at x 16, in 24-pixel rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.label_PurseNumber = new Label();
			this.label_WaitCardTimeout = new Label();
			this.label_AuthorizationTimeout = new Label();
			this.label_CheckCardSamplingTime = new Label();
			this.textBox_PurseNumber = new TextBox();
			this.textBox_WaitCardTimeout = new TextBox();
			this.textBox_AuthorizationTimeout = new TextBox();
			this.textBox_CheckCardSamplingTime = new TextBox();
			this.SuspendLayout();
			// 
			// label_PurseNumber
			// 
			this.label_PurseNumber.Location = new System.Drawing.Point(16, 16);
			this.label_PurseNumber.Name = "label_PurseNumber";
			this.label_PurseNumber.Size = new System.Drawing.Size(144, 24);
			this.label_PurseNumber.TabIndex = 0;
			this.label_PurseNumber.Text = "PurseNumber:";
			// 
			// label_WaitCardTimeout
			// 
			this.label_WaitCardTimeout.Location = new System.Drawing.Point(16, 40);
			this.label_WaitCardTimeout.Name = "label_WaitCardTimeout";
			this.label_WaitCardTimeout.Size = new System.Drawing.Size(144, 24);
			this.label_WaitCardTimeout.TabIndex = 1;
			this.label_WaitCardTimeout.Text = "WaitCardTimeout:";
			// 
			// label_AuthorizationTimeout
			// 
			this.label_AuthorizationTimeout.Location = new System.Drawing.Point(16, 64);
			this.label_AuthorizationTimeout.Name = "label_AuthorizationTimeout";
			this.label_AuthorizationTimeout.Size = new System.Drawing.Size(144, 24);
			this.label_AuthorizationTimeout.TabIndex = 2;
			this.label_AuthorizationTimeout.Text = "AuthorizationTimeout:";
			// 
			// label_CheckCardSamplingTime
			// 
			this.label_CheckCardSamplingTime.Location = new System.Drawing.Point(16, 88);
			this.label_CheckCardSamplingTime.Name = "label_CheckCardSamplingTime";
			this.label_CheckCardSamplingTime.Size = new System.Drawing.Size(144, 24);
			this.label_CheckCardSamplingTime.TabIndex = 3;
			this.label_CheckCardSamplingTime.Text = "CheckCardSamplingTime:";
			// 
			// textBox_PurseNumber
			// 
			this.textBox_PurseNumber.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_PurseNumber.Location = new System.Drawing.Point(160, 16);
			this.textBox_PurseNumber.Name = "textBox_PurseNumber";
			this.textBox_PurseNumber.ReadOnly = true;
			this.textBox_PurseNumber.Size = new System.Drawing.Size(160, 20);
			this.textBox_PurseNumber.TabIndex = 4;
			this.textBox_PurseNumber.Text = "";
			// 
			// textBox_WaitCardTimeout
			// 
			this.textBox_WaitCardTimeout.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_WaitCardTimeout.Location = new System.Drawing.Point(160, 40);
			this.textBox_WaitCardTimeout.Name = "textBox_WaitCardTimeout";
			this.textBox_WaitCardTimeout.ReadOnly = true;
			this.textBox_WaitCardTimeout.Size = new System.Drawing.Size(160, 20);
			this.textBox_WaitCardTimeout.TabIndex = 5;
			this.textBox_WaitCardTimeout.Text = "";
			// 
			// textBox_AuthorizationTimeout
			// 
			this.textBox_AuthorizationTimeout.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_AuthorizationTimeout.Location = new System.Drawing.Point(160, 64);
			this.textBox_AuthorizationTimeout.Name = "textBox_AuthorizationTimeout";
			this.textBox_AuthorizationTimeout.ReadOnly = true;
			this.textBox_AuthorizationTimeout.Size = new System.Drawing.Size(160, 20);
			this.textBox_AuthorizationTimeout.TabIndex = 6;
			this.textBox_AuthorizationTimeout.Text = "";
			// 
			// textBox_CheckCardSamplingTime
			// 
			this.textBox_CheckCardSamplingTime.Anchor =
				((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_CheckCardSamplingTime.Location = new System.Drawing.Point(160, 88);
			this.textBox_CheckCardSamplingTime.Name = "textBox_CheckCardSamplingTime";
			this.textBox_CheckCardSamplingTime.ReadOnly = true;
			this.textBox_CheckCardSamplingTime.Size = new System.Drawing.Size(160, 20);
			this.textBox_CheckCardSamplingTime.TabIndex = 7;
			this.textBox_CheckCardSamplingTime.Text = "";
			// 
			// CaldaNorInformer
			// 
			this.Controls.Add(this.textBox_CheckCardSamplingTime);
			this.Controls.Add(this.textBox_AuthorizationTimeout);
			this.Controls.Add(this.textBox_WaitCardTimeout);
			this.Controls.Add(this.textBox_PurseNumber);
			this.Controls.Add(this.label_CheckCardSamplingTime);
			this.Controls.Add(this.label_AuthorizationTimeout);
			this.Controls.Add(this.label_WaitCardTimeout);
			this.Controls.Add(this.label_PurseNumber);
			this.Name = "CaldaNorInformer";
			this.Size = new System.Drawing.Size(328, 168);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
