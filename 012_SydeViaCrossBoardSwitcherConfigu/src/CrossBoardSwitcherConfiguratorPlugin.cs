/*
 * Describes the switcher adapter to the plugin host: fixed group, name and description strings,
 * the XML path of its settings, and the informer and wizard types used to show and edit them.
 * Compatibility is decided by handing the supplied node to CrossBoardSwitcherConfiguratorClass.
 * Default settings come from Utils, which parses an embedded resource.
 */
using System;
using System.Xml;
using System.Resources;
using System.Windows.Forms;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
	public class CrossBoardSwitcherConfiguratorPlugin : IPlugin
	{
		public CrossBoardSwitcherConfiguratorPlugin()
		{
		}

		#region IPlugin Members

		public bool IsCompatible(XmlNode configurationNode)
		{
			// A null node is rejected here before any checker is built.
			if (configurationNode == null)
			{
				throw new ArgumentNullException("configurationNode");
			}

            CrossBoardSwitcherConfiguratorClass scanner = new CrossBoardSwitcherConfiguratorClass(configurationNode);
            return scanner.IsCompatible();
		}

        public bool IsNecessary
        {
            get
            {
                return true;
            }
        }

		public string Group
		{
			get
			{
				return "Адаптеры";
			}
		}

		public string Name
		{
			get
			{
                return "Адаптер контроллера питания.";
			}
		}

		public string Description
		{
			get
			{
                return "Контроллер питания кросс-платы";
            }
		}

        public string ConfigurationPath
        {
            get
            {
                return "configuration/Quavovel/Adapters/Switcher";
            }
        }

        public XmlNode DefaultConfiguration
		{
            // Each read reloads the resource and parses a new XmlDocument, so every caller gets a
            // separate node tree.
            get { return Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()); }
		}

		public Type InformationControl
		{
			get 
			{
                return typeof(CrossBoardSwitcherConfiguratorInformer);
			}
		}

		public Type ImportForm
		{
			get 
			{ 
				// No import form type is supplied.
				return null;
			}
		}

        public Type ConfigurationForm
		{
			get 
			{ 
                return typeof(CrossBoardSwitcherConfiguratorWizard);
			}
		}

		#endregion
	}
}
