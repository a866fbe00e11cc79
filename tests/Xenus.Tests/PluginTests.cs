/*
 * Checks each configuration plug-in only through IPlugin, creating every one by reflection. A
 * plug-in must accept its own default node, and its configuration path must end in that node's
 * element name. Where a foreign plug-in is given, the plug-in must refuse that one's default, and
 * it must be able to build its information control from its own default. A separate test checks
 * that an adapter's assembly attribute is matched by simple name, so a full strong name is still
 * accepted.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.PluginInterface;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// Each configurator recognises its own default configuration (and shows it) and refuses
    /// another plug-in's, which is how a slot's page finds the plug-in of the current node.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Each row pairs a plug-in with another plug-in whose default it must refuse. A null
        /// second type, as in the last row, skips the refusal check.
        /// </summary>
        [Theory]
        [InlineData(typeof(SydeVia.Xenus.GeneralConfigurationPlugin.GeneralConfigurationPlugin), typeof(SydeVia.CrossBoardSwitcherConfigurator.CrossBoardSwitcherConfiguratorPlugin))]
        [InlineData(typeof(SydeVia.DraroVan.XenusConfigurator.DraroVanConfigurationPlugin), typeof(FrPrinterConfigurator.FrPrinterConfigurationPlugin))]
        [InlineData(typeof(SydeVia.CrossBoardSwitcherConfigurator.CrossBoardSwitcherConfiguratorPlugin), typeof(SydeVia.DumbReleSwitcherConfigurator.DumbReleSwitcherConfiguratorPlugin))]
        [InlineData(typeof(SydeVia.DumbReleSwitcherConfigurator.DumbReleSwitcherConfiguratorPlugin), typeof(SydeVia.EmptySwitcherConfigurator.EmptySwitcherConfigurationPlugin))]
        [InlineData(typeof(SydeVia.EmptySwitcherConfigurator.EmptySwitcherConfigurationPlugin), typeof(SydeVia.CrossBoardSwitcherConfigurator.CrossBoardSwitcherConfiguratorPlugin))]
        [InlineData(typeof(EmptyTechnicalServerConfigurator.EmptyTechnicalServerConfigurationPlugin), typeof(EmptyConnectorConfigurator.EmptyConnectorConfigurationPlugin))]
        [InlineData(typeof(EmptyConnectorConfigurator.EmptyConnectorConfigurationPlugin), typeof(EmptyPaymentServerConfigurator.EmptyPaymentServerConfigurationPlugin))]
        [InlineData(typeof(EmptyPaymentServerConfigurator.EmptyPaymentServerConfigurationPlugin), typeof(EmptyTechnicalServerConfigurator.EmptyTechnicalServerConfigurationPlugin))]
        [InlineData(typeof(FrPrinterConfigurator.FrPrinterConfigurationPlugin), typeof(SydeVia.CaldaNor.CaldaNorPlugin))]
        [InlineData(typeof(SydeVia.KeypadConfigurator.KeypadConfiguratorPlugin), typeof(SydeVia.CaldaNor.CaldaNorPlugin))]
        [InlineData(typeof(SydeVia.CaldaNor.CaldaNorPlugin), typeof(SydeVia.DraroVan.XenusConfigurator.DraroVanConfigurationPlugin))]
        [InlineData(typeof(SydeVia.PinicolaConfigurator.PinicolaConfiguratorPlugin), null)]
        public void PluginRecognisesItsOwnDefaultAndRefusesAnotherOne(Type pluginType, Type foreignType)
        {
            // Activator.CreateInstance needs a public parameterless constructor on every plug-in
            // type listed above.
            IPlugin plugin = (IPlugin)Activator.CreateInstance(pluginType);
            XmlNode own = plugin.DefaultConfiguration;
            Assert.True(plugin.IsCompatible(own));
            // The path's last step and the default node's element name must be the same, so both
            // point at one node of the configuration.
            Assert.EndsWith("/" + own.Name, plugin.ConfigurationPath);
            if (foreignType != null)
                Assert.False(plugin.IsCompatible(((IPlugin)Activator.CreateInstance(foreignType)).DefaultConfiguration));
            Ui.Run(delegate
            {
                // InformationControl is a control type whose constructor takes the node as its
                // only argument. It is created and disposed inside Ui.Run.
                using (Control informer = (Control)Activator.CreateInstance(plugin.InformationControl, new object[] { own }))
                    Assert.NotNull(informer);
            });
        }

        [Fact]
        public void AdapterIsRecognisedByItsSimpleNameAlsoInAStrongName()
        {
            XmlDocument document = new XmlDocument();
            // The assembly attribute carries a version, culture and public key token after the
            // simple name.
            document.LoadXml("<BillAcceptor assembly=\"DraroVan, Version=0.4.0.1569, Culture=neutral, PublicKeyToken=f95bfadfe0098fe7\">" +
                "<Nominals><Nominal id=\"2\" value=\"10\" /></Nominals></BillAcceptor>");
            IPlugin plugin = new SydeVia.DraroVan.XenusConfigurator.DraroVanConfigurationPlugin();
            Assert.True(plugin.IsCompatible(document.DocumentElement));
            // The plug-in's own default names the assembly by simple name only, yet it still
            // accepts the strong-named node above.
            Assert.Equal("DraroVan", plugin.DefaultConfiguration.Attributes["assembly"].Value);
        }
    }
}
