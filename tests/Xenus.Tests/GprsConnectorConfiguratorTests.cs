/*
 * Exercises the GPRS connector configurator: the plug-in's default Connector node, the informer
 * page that shows it, and the wizard that edits that node in place through its dialogs. The wizard
 * test answers every window that opens through Answers, in the order the windows appear. It then
 * reads the resulting connections, ping host and attempt count straight from the node.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SydeVia.GprsConnectorConfigurator;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// The GPRS connector's configurator (039): its page and its wizard editing the Connector node.
    /// </summary>
    public class GprsConnectorConfiguratorTests
    {
        [Fact]
        public void PluginRecognisesItsDefaultAndItsPageShowsTheConnectorsSettings()
        {
            // This plug-in and the empty connector's plug-in must each refuse the other's default
            // node.
            GprsConnectorConfigurationPlugin plugin = new GprsConnectorConfigurationPlugin();
            XmlNode node = plugin.DefaultConfiguration;
            Assert.True(plugin.IsCompatible(node));
            Assert.EndsWith("/" + node.Name, plugin.ConfigurationPath);
            Assert.False(plugin.IsCompatible(new EmptyConnectorConfigurator.EmptyConnectorConfigurationPlugin().DefaultConfiguration));
            Assert.False(new EmptyConnectorConfigurator.EmptyConnectorConfigurationPlugin().IsCompatible(node));
            // The form is built, shown and pumped inside Ui.Run, and the 100 ms pump lets the
            // informer fill its fields before they are read.
            Ui.Run(delegate
            {
                using (Form form = new Form())
                {
                    form.Controls.Add(new GprsConnectorConfiguratorInformer(node));
                    form.Show();
                    Ui.Pump(100);
                    // The default node has one connection named GPRS, the phone number *99***1#, a
                    // loopback ping host and 5 attempts. The informer only displays them, so its
                    // Add button is disabled.
                    Assert.Equal(new object[] { "GPRS" }, Ui.Find<ListBox>(form, "listBox_Connections").Items.Cast<object>().ToArray());
                    Assert.Equal("*99***1#", Ui.Find<TextBox>(form, "textBox_PhoneNumber").Text);
                    Assert.Equal("127.0.0.1", Ui.Find<TextBox>(form, "textBox_PingHostName").Text);
                    Assert.Equal(5, Ui.Find<NumericUpDown>(form, "maxConnectionAttempt_numericUpDown").Value);
                    Assert.False(Ui.Button(form, "Добавить...").Enabled);
                }
            });
        }

        [Fact]
        public void WizardEditsConnectionsPingAndAttemptsAndRefusesADuplicateName()
        {
            // The wizard writes into this node, so the asserts after Ui.Run see the wizard's
            // result without any saving step.
            XmlNode node = new GprsConnectorConfigurationPlugin().DefaultConfiguration;
            Ui.Run(delegate
            {
                // The scripted order is as follows. Adding GPRS a second time brings up an error
                // box, which is closed with OK. Reserve is then added, given a phone number and a
                // manual IP, and renamed to Main. Finally GPRS is selected, its COM1 port checked,
                // and the connection deleted; the ping host and attempt count are changed and the
                // wizard is finished.
                using (GprsConnectorConfiguratorWizard wizard = new GprsConnectorConfiguratorWizard(node))
                using (Answers answers = new Answers(
                    Answers.On<GprsConnectorConfiguratorWizard>(delegate(GprsConnectorConfiguratorWizard form) { Ui.Button(form, "Добавить...").PerformClick(); }),
                    Name("GPRS"),
                    Answers.Press("OK"),
                    Answers.On<GprsConnectorConfiguratorWizard>(delegate(GprsConnectorConfiguratorWizard form) { Ui.Button(form, "Добавить...").PerformClick(); }),
                    Name("Reserve"),
                    Answers.On<GprsConnectorConfiguratorWizard>(delegate(GprsConnectorConfiguratorWizard form)
                    {
                        Ui.SetText(form, "textBox_PhoneNumber", "*99#");
                        Ui.Find<CheckBox>(form, "checkBox_ManualIP").Checked = true;
                        Ui.SetText(form, "textBox_IPAddress", "10.0.0.5");
                        Ui.Button(form, "Переименовать...").PerformClick();
                    }),
                    Name("Main"),
                    Answers.On<GprsConnectorConfiguratorWizard>(delegate(GprsConnectorConfiguratorWizard form)
                    {
                        Ui.Find<ListBox>(form, "listBox_Connections").SelectedItem = "GPRS";
                        Assert.Equal("COM1", Ui.Find<TextBox>(form, "textBox_ModemComPortNumber").Text);
                        Ui.Button(form, "Удалить").PerformClick();
                        Ui.SetText(form, "textBox_PingHostName", "localhost");
                        Ui.Find<NumericUpDown>(form, "maxConnectionAttempt_numericUpDown").Value = 7;
                        Ui.Button(form, "Готово").PerformClick();
                    })))
                {
                    Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                    // The duplicate name's error box is the third window that opens, after the
                    // wizard and the first name query, so its caption sits at index 2.
                    Assert.Equal("Ошибка добавления коннекции", answers.Captions[2]);
                }
            });
            XmlNodeList connections = node.SelectNodes("Connections/Connection");
            // Only the renamed connection is left, and it carries the phone number and IP typed
            // while it was selected.
            Assert.Equal(1, connections.Count);
            Assert.Equal("Main", connections[0].SelectSingleNode("EntryName").InnerText);
            Assert.Equal("*99#", connections[0].SelectSingleNode("PhoneNumber").InnerText);
            Assert.Equal("10.0.0.5", connections[0].SelectSingleNode("IpSettings/IpAddress").InnerText);
            Assert.Equal("localhost", node.SelectSingleNode("Ping/PingHostName").InnerText);
            Assert.Equal("7", node.SelectSingleNode("MaxConnectionAttempt").InnerText);
            // The node the wizard produced must still pass the plug-in's own compatibility check.
            Assert.True(new GprsConnectorConfigurationPlugin().IsCompatible(node));
        }

        /// <summary>
        /// Builds the answer for a NameQuery dialog: it types the given name and presses OK. The
        /// same answer serves both Add and Rename.
        /// </summary>
        private static System.Collections.Generic.KeyValuePair<System.Predicate<Form>, System.Action<Form>> Name(string name)
        {
            return Answers.On<NameQuery>(delegate(NameQuery query)
            {
                Ui.SetText(query, "textBox_Name", name);
                Ui.Button(query, "OK").PerformClick();
            });
        }
    }
}
