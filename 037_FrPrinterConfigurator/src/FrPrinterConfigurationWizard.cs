/*
 * Configuration form that hosts exactly one page. The constructor has the wizard create a
 * FrPrinterConfigurationPage, passing the configuration node to its constructor, and makes that
 * page current.
 */
using SydeVia.Xenus.Wizard;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace FrPrinterConfigurator
{
  public class FrPrinterConfigurationWizard : WizardForm
  {
    private System.ComponentModel.IContainer components;

    public FrPrinterConfigurationWizard(XmlNode configurationNode)
    {
      this.components = (System.ComponentModel.IContainer)null;
      this.InitializeComponent();
      // Add builds the page from its type and the argument array, so the page's constructor must
      // accept a single XmlNode.
      this.CurrentPage = (WizardPage)this.Add(typeof (FrPrinterConfigurationPage), new object[1]
      {
        (object) configurationNode
      });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
  }
}
