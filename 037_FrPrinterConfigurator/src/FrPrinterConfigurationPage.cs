/*
 * Wizard page that edits the fiscal flag held in the Mode/@fiscal attribute of the configuration
 * node. On Load it marks the page final, enables Cancel, and loads the stored value into the
 * checkbox. When the wizard changes page, the handler writes the checkbox state back and reports
 * success or failure through its return value.
 */
using SydeVia.Xenus.Wizard;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace FrPrinterConfigurator
{
  public class FrPrinterConfigurationPage : WizardPage
  {
    private System.Windows.Forms.CheckBox FR_mode;
    private SydeVia.Xenus.Wizard.BorderLineControl borderLineControl1;
    private System.Xml.XmlNode configurationNode;
    private System.Windows.Forms.Label label1;
    private System.ComponentModel.IContainer components = null;
    public FrPrinterConfigurationPage(XmlNode configurationNode)
      : base()
    {
      this.InitializeComponent();
      this.configurationNode = configurationNode;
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
      this.FR_mode = new System.Windows.Forms.CheckBox();
      this.borderLineControl1 = new SydeVia.Xenus.Wizard.BorderLineControl();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // FR_mode
      // 
      this.FR_mode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.FR_mode.Location = new System.Drawing.Point(0, 48);
      this.FR_mode.Name = "FR_mode";
      this.FR_mode.Size = new System.Drawing.Size(224, 96);
      this.FR_mode.TabIndex = 0;
      this.FR_mode.Text = "Использовать фискальный режим";
      this.FR_mode.CheckedChanged += new System.EventHandler(this.FR_mode_CheckedChanged);
      // 
      // borderLineControl1
      // 
      this.borderLineControl1.Location = new System.Drawing.Point(0, 40);
      this.borderLineControl1.Name = "borderLineControl1";
      this.borderLineControl1.Size = new System.Drawing.Size(432, 3);
      this.borderLineControl1.TabIndex = 1;
      // 
      // label1
      // 
      this.label1.Dock = System.Windows.Forms.DockStyle.Top;
      this.label1.Location = new System.Drawing.Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(376, 40);
      this.label1.TabIndex = 2;
      this.label1.Text = "Изменение настоек FR-принтера";
      this.Controls.Add(this.label1);
      this.Controls.Add(this.borderLineControl1);
      this.Controls.Add(this.FR_mode);
      this.Name = "FrPrinterConfigurationPage";
      this.Size = new System.Drawing.Size(376, 272);
      this.Load += new System.EventHandler(this.FrPrinterConfigurationPage_Load);
      this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.FrPrinterConfigurationPage_PageChange);
      this.ResumeLayout(false);
    }

    private void FR_mode_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void FrPrinterConfigurationPage_Load(object sender, EventArgs e)
    {
      // The cast assumes the hosting form is FrPrinterConfigurationWizard, which is the form that
      // adds this page.
      FrPrinterConfigurationWizard wizard = (FrPrinterConfigurationWizard)this.FindForm();
      wizard.CancelEnabled = true;
      wizard.IsFinalPage = true;

      try
      {

        XmlNode modeNode = configurationNode.SelectSingleNode("Mode");
        if (modeNode != null)
        {
          XmlAttribute fiscal = modeNode.Attributes["fiscal"];
          if (fiscal != null)
          {
            FR_mode.Checked = Convert.ToBoolean(fiscal.Value);
          }
        }
        // Next is enabled only when loading finishes without an ArgumentException; otherwise the
        // error is shown and Next keeps its previous state.
        wizard.NextEnabled = true;
      }
      catch (ArgumentException exception)
      {
        MessageBox.Show(this.FindForm(), exception.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private bool FrPrinterConfigurationPage_PageChange()
    {
      try
      {
        // The cast to XmlElement is needed so SetAttribute can add or overwrite fiscal in one
        // call.
        XmlElement modeNode = (XmlElement)configurationNode.SelectSingleNode("Mode");
        if (modeNode == null)
        {
          modeNode = configurationNode.OwnerDocument.CreateElement("Mode");      
          configurationNode.AppendChild(modeNode);
        }

        // Stores "True" or "False", the strings that Convert.ToBoolean reads back in the Load
        // handler.
        modeNode.SetAttribute("fiscal", Convert.ToString(FR_mode.Checked));

        return true;
      }
      catch (Exception exception)
      {
        MessageBox.Show(this.FindForm(), exception.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);

        // After the error message is shown, false is returned to the wizard as the failure result
        // of the page change.
        return false;
      }
    }
    
  }
}
