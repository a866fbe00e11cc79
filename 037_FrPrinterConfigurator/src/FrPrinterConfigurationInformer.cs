/*
 * Shows the adapter's saved fiscal-mode setting, read only: the constructor reads the fiscal
 * attribute of the Mode child of the given node into a checkbox that InitializeComponent disables.
 * The change handler writes the checkbox state back, creating Mode when absent, and it shares the
 * stored configurationNode with the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace FrPrinterConfigurator
{
    public class FrPrinterConfigurationInformer : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox FR_mode;
        private XmlNode configurationNode;

        private System.ComponentModel.Container components = null;

        public FrPrinterConfigurationInformer(XmlNode configurationNode)
        {
            InitializeComponent();
            // The field is set before Checked is assigned, because changing Checked can raise
            // CheckedChanged, whose handler reads configurationNode.
            this.configurationNode = configurationNode;

            XmlNode modeNode = configurationNode.SelectSingleNode("Mode");
            if (modeNode != null)
            {
              XmlAttribute fiscal = modeNode.Attributes["fiscal"];
              if (fiscal != null)
              {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, so a stored
                // "True" checks the box; other text throws, and nothing here catches it.
                FR_mode.Checked = Convert.ToBoolean(fiscal.Value);
              }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
          this.label1 = new System.Windows.Forms.Label();
          this.FR_mode = new System.Windows.Forms.CheckBox();
          this.SuspendLayout();
          // 
          // label1
          // 
          this.label1.Dock = System.Windows.Forms.DockStyle.Top;
          this.label1.Location = new System.Drawing.Point(0, 0);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(360, 40);
          this.label1.TabIndex = 4;
          this.label1.Text = "Адаптер FR-принтера.";
          this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
          // 
          // FR_mode
          // 
          this.FR_mode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
          this.FR_mode.Enabled = false;
          this.FR_mode.Location = new System.Drawing.Point(8, 88);
          this.FR_mode.Name = "FR_mode";
          this.FR_mode.Size = new System.Drawing.Size(168, 32);
          this.FR_mode.TabIndex = 6;
          this.FR_mode.Text = "Использовать фискальный режим";
          this.FR_mode.CheckedChanged += new System.EventHandler(this.FR_mode_CheckedChanged);
          // 
          // FrPrinterConfigurationInformer
          // 
          this.Controls.Add(this.FR_mode);
          this.Controls.Add(this.label1);
          this.Name = "FrPrinterConfigurationInformer";
          this.Size = new System.Drawing.Size(360, 288);
          this.ResumeLayout(false);
      
        }

        private void FR_mode_CheckedChanged(object sender, EventArgs e)
        {
          // Mode is created and appended under configurationNode when missing, so the attribute
          // lookup below has an element to search.
          XmlNode modeNode = configurationNode.SelectSingleNode("Mode");
          if (modeNode == null)
          {
            modeNode = configurationNode.OwnerDocument.CreateElement("Mode");
            configurationNode.AppendChild(modeNode);
          }

          XmlAttribute fiscal = modeNode.Attributes["fiscal"];
          if (fiscal == null)
          {
            fiscal = modeNode.OwnerDocument.CreateAttribute("fiscal");
          }

          fiscal.Value = Convert.ToString(FR_mode.Checked);
        }
    }
}
