/*
 * A fixed-size user control with one label that fills its area and shows a centered message saying
 * this payment-server adapter is a stub that turns off sending payments. The configuration node
 * passed to the constructor does not affect what is shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace EmptyPaymentServerConfigurator
{
    public class EmptyPaymentServerConfigurationInformer : UserControl
    {
        private System.Windows.Forms.Label label1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public EmptyPaymentServerConfigurationInformer(XmlNode configurationNode)
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer code creates it, so the check skips it then.
            // base.Dispose still runs and disposes the child label.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            this.label1.Size = new System.Drawing.Size(376, 272);
            this.label1.TabIndex = 0;
            this.label1.Text = "Данный адаптер является заглушкой, предназначенной для отключения возможности отп" +
                "равки платежей.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EmptyPaymentServerConfigurationInformer
            // 
            this.Controls.Add(this.label1);
            this.Name = "EmptyPaymentServerConfigurationInformer";
            this.Size = new System.Drawing.Size(376, 272);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
