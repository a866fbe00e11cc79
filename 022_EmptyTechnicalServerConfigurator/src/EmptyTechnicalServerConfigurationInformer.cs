/*
 * Displays one fixed, centred label that fills the control and tells the user that this adapter is
 * a stub that turns off sending information to the technical monitoring server.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace EmptyTechnicalServerConfigurator
{
	public class EmptyTechnicalServerConfigurationInformer : UserControl
	{
		private Label label1;
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EmptyTechnicalServerConfigurationInformer(XmlNode configurationNode)
			:
			base()
		{
			// Требуется для поддержки конструктора форм Windows Forms
			InitializeComponent();
		}

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit dispose; the base call runs either
			// way.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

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
			this.label1.Size = new System.Drawing.Size(408, 312);
			this.label1.TabIndex = 1;
			this.label1.Text = "Данный адаптер является заглушкой, предназначенной для отключения возможности от" +
				"правки информации на сервер технического мониторинга.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// EmptyTechnicalServerConfigurationInformer
			// 
			this.Controls.Add(this.label1);
			this.Name = "EmptyTechnicalServerConfigurationInformer";
			this.Size = new System.Drawing.Size(408, 312);
			this.ResumeLayout(false);

		}
	}
}
