/*
 * Each test builds a configuration form on an XmlNode, drives it on an STA thread through Ui.Run,
 * and checks the node only after that thread has ended, so the edits must land in the node passed
 * in. The wizard test answers its modal windows in order through Answers. The relay test changes
 * the selected relay, and the asserts expect the page to write the interval box into the previous
 * relay's node at that moment and to load the next relay's interval.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SydeVia.CrossBoardSwitcherConfigurator;
using SydeVia.DraroVan.XenusConfigurator;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// A wizard editing its node in place: the bill acceptor's nominal table, the cross board's relays.
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void BillAcceptorWizardAddsANominalToItsNodeAndRefusesANonNumber()
        {
            XmlNode node = new DraroVanConfigurationPlugin().DefaultConfiguration;
            Ui.Run(delegate
            {
                using (ConfigurationWizardFrm wizard = new ConfigurationWizardFrm(node))
                using (Answers answers = new Answers(
                    Answers.On<ConfigurationWizardFrm>(delegate(ConfigurationWizardFrm form) { Ui.Button(form, "Добавить...").PerformClick(); }),
                    Answers.On<NominalDlg>(delegate(NominalDlg dialog)
                    {
                        Ui.SetText(dialog, "textBox_Id", "9");
                        // "2x" is not a number, so the message box answered next refuses it. The
                        // following NominalDlg answer sets only the value, so the id 9 typed here
                        // must survive into the node.
                        Ui.SetText(dialog, "textBox_Value", "2x");
                        Ui.Button(dialog, "OK").PerformClick();
                    }),
                    Answers.Press("OK"),
                    Answers.On<NominalDlg>(delegate(NominalDlg dialog)
                    {
                        Ui.SetText(dialog, "textBox_Value", "200");
                        Ui.Button(dialog, "OK").PerformClick();
                    }),
                    Answers.On<ConfigurationWizardFrm>(delegate(ConfigurationWizardFrm form) { Ui.Button(form, "Готово").PerformClick(); })))
                {
                    Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                    // Index 2 is the third answered form: the wizard, then the dialog, then the
                    // refusing message box.
                    Assert.Equal("Номинал", answers.Captions[2]);
                }
            });
            Assert.Equal(7, node.SelectNodes("Nominals/Nominal").Count);
            Assert.NotNull(node.SelectSingleNode("Nominals/Nominal[@id='9' and @value='200']"));
        }

        [Fact]
        public void CrossBoardSwitcherPageKeepsARelaysIntervalWhoseTextIsNotANumber()
        {
            XmlDocument shipped = new XmlDocument();
            // This is the shipped config that is copied beside the tests; its Switcher node
            // supplies the relays and C's interval of 3000.
            shipped.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuavovelService.exe.config"));
            XmlNode node = shipped.SelectSingleNode("configuration/Quavovel/Adapters/Switcher");
            Ui.Run(delegate
            {
                using (Form form = new Form())
                {
                    form.Controls.Add(new CrossBoardSwitcherConfiguratorInformer(node) { ReadOnly = false });
                    form.Show();
                    ComboBox index = Ui.Find<ComboBox>(form, "comboBox_Rele");
                    index.SelectedItem = "D";
                    // D's box is left empty when the selection moves on, and the final assert
                    // expects D still to read 3000 rather than an empty interval.
                    Ui.SetText(form, "textBox_Interval", "");
                    index.SelectedItem = "C";
                    Assert.Equal("3000", Ui.Find<TextBox>(form, "textBox_Interval").Text);
                    Ui.SetText(form, "textBox_Interval", "2500");
                    // Moving back to D is what carries 2500 into C's node.
                    index.SelectedItem = "D";
                }
            });
            Assert.Equal("3000", ((XmlElement)node.SelectSingleNode("Rele[@index='D']")).GetAttribute("interval"));
            Assert.Equal("2500", ((XmlElement)node.SelectSingleNode("Rele[@index='C']")).GetAttribute("interval"));
        }
    }
}
