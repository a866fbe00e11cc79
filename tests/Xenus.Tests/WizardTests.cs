using System.Windows.Forms;
using System.Xml;
using SydeVia.DraroVan.XenusConfigurator;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// A wizard editing its node in place: the bill acceptor's nominal table.
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void BillAcceptorWizardAddsANominalToItsNodeAndRefusesANonNumber()
        {
            // The wizard edits this node in place, so it is checked after the dialog closes.
            XmlNode node = new DraroVanConfigurationPlugin().DefaultConfiguration;
            Ui.Run(delegate
            {
                using (ConfigurationWizardFrm wizard = new ConfigurationWizardFrm(node))
                using (Answers answers = new Answers(
                    Answers.On<ConfigurationWizardFrm>(delegate(ConfigurationWizardFrm form) { Ui.Button(form, "Добавить...").PerformClick(); }),
                    Answers.On<NominalDlg>(delegate(NominalDlg dialog)
                    {
                        Ui.SetText(dialog, "textBox_Id", "9");
                        // "2x" is no number, so OK brings up an error box, which is answered with
                        // OK.
                        Ui.SetText(dialog, "textBox_Value", "2x");
                        Ui.Button(dialog, "OK").PerformClick();
                    }),
                    Answers.Press("OK"),
                    Answers.On<NominalDlg>(delegate(NominalDlg dialog)
                    {
                        // Only the value is entered again, because the dialog keeps the id 9 from
                        // the first try.
                        Ui.SetText(dialog, "textBox_Value", "200");
                        Ui.Button(dialog, "OK").PerformClick();
                    }),
                    Answers.On<ConfigurationWizardFrm>(delegate(ConfigurationWizardFrm form) { Ui.Button(form, "Готово").PerformClick(); })))
                {
                    Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                    // Captions[2] is the error box, the third answer.
                    Assert.Equal("Номинал", answers.Captions[2]);
                }
            });
            // The default table holds six nominals, so the new one makes seven.
            Assert.Equal(7, node.SelectNodes("Nominals/Nominal").Count);
            Assert.NotNull(node.SelectSingleNode("Nominals/Nominal[@id='9' and @value='200']"));
        }
    }
}
