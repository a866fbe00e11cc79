/*
 * Shows a fixed message for the power-switcher stub adapter: one label, docked to fill the 400x312
 * control with centered text. InitializeComponent builds it during construction, and Dispose
 * releases the designer component container.
 */
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeVia.EmptySwitcherConfigurator
{
	public class EmptySwitcherConfigurationInformer : System.Windows.Forms.UserControl
	{
		#region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.ComponentModel.Container components = null;

        public EmptySwitcherConfigurationInformer(XmlNode configurationNode)
        {
            InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on explicit disposal, not on the finalizer path,
			// where they may already be finalized.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 312);
			this.label1.TabIndex = 0;
			this.label1.Text = "Данный адаптер является заглушкой, предназначенной для отключения возможности управлнения питанием.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// EmptySwitcherConfigurationInformer
			// 
			this.Controls.Add(this.label1);
			this.Name = "EmptySwitcherConfigurationInformer";
			this.Size = new System.Drawing.Size(400, 312);
			this.ResumeLayout(false);

		}
        #endregion

        #endregion
	}
}
