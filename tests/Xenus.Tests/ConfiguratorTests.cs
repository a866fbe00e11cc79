/*
 * Tests the Configurator's option binding. Each option is declared with a regex and bound to a
 * presenter. FeedPresentation copies values from the XML node into the controls, and
 * HarvestPresentation copies them back. Argument errors carry Russian messages that name the
 * option. Bound builds each configurator in the order these calls need: load the node, add the
 * options, then attach the presenters.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Configuration;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// 063's option binding: the checks and messages every configurator's pages rest on.
    /// </summary>
    public class ConfiguratorTests
    {
        /// <summary>
        /// Port is added through the three-argument AddOption with a digits-only pattern. Name gets
        /// false as a fourth argument, and the first test shows that a wrong Name is then skipped
        /// rather than refused. The cast throws if the caller passes a plain TextBox as port.
        /// </summary>
        private static Configurator Bound(string xml, TextBox port, TextBox name)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            Configurator configurator = new Configurator(document.DocumentElement);
            configurator.AddOption("Port", "Port", @"^\d+$");
            configurator.AddOption("Name", "Name", "^[a-z]+$", false);
            configurator.SetPresenter("Port", new ValidatingTextBoxPresenter((ValidatingTextBox)port));
            configurator.SetPresenter("Name", new ControlPresenter(name));
            return configurator;
        }

        [Fact]
        public void HarvestRefusesARequiredValueInTheWrongFormatAndSkipsAWrongOptionalOne()
        {
            ValidatingTextBox port = new ValidatingTextBox();
            TextBox name = new TextBox();
            Configurator configurator = Bound("<S><Port>1</Port><Name>a</Name></S>", port, name);
            // Feeding copies the node's values into the controls and also gives the Port pattern
            // to the ValidatingTextBox.
            configurator.FeedPresentation();
            Assert.Equal("1", port.Text);
            Assert.Equal(@"^\d+$", port.Regex);

            port.Text = "7";
            // B2 fails ^[a-z]+$, so the harvest keeps the old value a for Name without throwing,
            // while the valid 7 is taken for Port.
            name.Text = "B2";
            configurator.HarvestPresentation();
            Assert.Equal("7", configurator["Port"]);
            Assert.Equal("a", configurator["Name"]);

            port.Text = "x";
            // A Port value that fails its pattern throws, and Port keeps its previous value 7.
            ArgumentException error = Assert.Throws<ArgumentException>(delegate { configurator.HarvestPresentation(); });
            Assert.Equal("Значение опции Port не соответствует формату", error.Message);
            Assert.Equal("7", configurator["Port"]);
        }

        [Fact]
        public void MissingOrUnknownOptionsAreReportedByName()
        {
            TextBox name = new TextBox();
            Configurator withoutName = Bound("<S><Port>1</Port></S>", new ValidatingTextBox(), name);
            // The node is compatible without Name, and the missing node is reported only when a
            // harvest tries to write Name.
            Assert.True(withoutName.IsCompatible());
            name.Text = "b";
            Assert.Equal("Опция Name не найдена", Assert.Throws<ArgumentException>(delegate { withoutName.HarvestPresentation(); }).Message);
            Assert.Equal("Опция с именем 'Port' уже существует", Assert.Throws<ArgumentException>(delegate { withoutName.AddOption("Port", "Port", ".*"); }).Message);
            Assert.Equal("Опция с именем 'Baud' не найдена", Assert.Throws<ArgumentException>(delegate { withoutName.SetPresenter("Baud", null); }).Message);

            Configurator withoutPort = Bound("<S><Name>a</Name></S>", new ValidatingTextBox(), new TextBox());
            // With Port absent the node is incompatible, and feeding reports this as a format
            // mismatch rather than as a missing option.
            Assert.False(withoutPort.IsCompatible());
            Assert.Equal("Значение опции Port не соответствует формату", Assert.Throws<ArgumentException>(delegate { withoutPort.FeedPresentation(); }).Message);
        }
    }
}
