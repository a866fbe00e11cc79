/*
 * Shows a window that passes the given settings to an embedded preview control, with one button
 * acting as both accept and cancel button.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
    internal class ImageLineSettingsPreviewFrm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button button1;
        private ImageLineSettingsPreviewCtrl imageLineSettingsPreviewCtrl1;
        private BorderLineCtrl borderLineCtrl1;

        private System.ComponentModel.Container components = null;

        public ImageLineSettingsPreviewFrm(Settings settings)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates this control and clears its
            // ImageLineSettings.
            imageLineSettingsPreviewCtrl1.Preview(settings);
        }

        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so this branch is skipped.
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageLineSettingsPreviewFrm));
            this.button1 = new System.Windows.Forms.Button();
            this.borderLineCtrl1 = new SydeVia.WindowsPrinter.Configurator.BorderLineCtrl();
            this.imageLineSettingsPreviewCtrl1 = new SydeVia.WindowsPrinter.Configurator.ImageLineSettingsPreviewCtrl();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // borderLineCtrl1
            // 
            resources.ApplyResources(this.borderLineCtrl1, "borderLineCtrl1");
            this.borderLineCtrl1.Name = "borderLineCtrl1";
            // 
            // imageLineSettingsPreviewCtrl1
            // 
            this.imageLineSettingsPreviewCtrl1.BackColor = System.Drawing.Color.White;
            this.imageLineSettingsPreviewCtrl1.ImageLineSettings = null;
            resources.ApplyResources(this.imageLineSettingsPreviewCtrl1, "imageLineSettingsPreviewCtrl1");
            this.imageLineSettingsPreviewCtrl1.Name = "imageLineSettingsPreviewCtrl1";
            // 
            // ImageLineSettingsPreviewFrm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.button1;
            this.CancelButton = this.button1;
            this.Controls.Add(this.imageLineSettingsPreviewCtrl1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.borderLineCtrl1);
            this.Name = "ImageLineSettingsPreviewFrm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
        }
    }
}
