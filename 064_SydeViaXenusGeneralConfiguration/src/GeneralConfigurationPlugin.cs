/*
 * Describes a plugin for the terminal's basic settings: a group label, a description, the
 * configuration path, a default XML settings fragment, and the types of the informer control and
 * wizard that show and edit it. The compatibility check is handed to a GeneralConfigurator built
 * over the supplied node, IsNecessary is always true, and no import form is offered.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using SydeVia.Xenus.PluginInterface;
using SydeVia.Xenus.Configuration;

namespace SydeVia.Xenus.GeneralConfigurationPlugin
{
	/// <summary>
	/// Плагин "Общие настройки"
	/// </summary>
	public class GeneralConfigurationPlugin : IPlugin
	{
		public GeneralConfigurationPlugin()
		{
		}

			/// <summary>
			/// Builds a new configurator over the given node on every call and returns its verdict,
			/// so no state is kept between checks.
			/// </summary>
			public bool IsCompatible(XmlNode configurationNode)
			{
				GeneralConfigurator configurator = new GeneralConfigurator(configurationNode);
				return configurator.IsCompatible();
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
					return "Общие настройки";
				}
			}

			public string Name
			{
				get
				{
					return "";
				}
			}

			public string Description
			{
				get
				{
					return "Базовые настройки терминала";
				}
			}

			public string ConfigurationPath
			{
				get
				{
					return "configuration/Quavovel/Settings";
				}
			}

			public XmlNode DefaultConfiguration
			{
				get
				{
					// Each read parses a new document, so every caller gets its own node tree. The
					// returned node belongs to that document, so adding it to another document
					// needs ImportNode.
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(
							"<Settings>" +
								"<TerminalParameters>" +
									"<CompanyName>Наименование фирмы</CompanyName>" +
									"<CompanyINN>ИНН фирмы</CompanyINN>" +
									"<CompanyAddress>Адрес фирмы</CompanyAddress>" +
									"<CompanyPhone>Телефон фирмы</CompanyPhone>" +
									"<CompanyWWW>Сайт фирмы</CompanyWWW>" +
									"<TerminalNumber>007</TerminalNumber>" +
									"<TerminalAddress>Адрес терминала</TerminalAddress>" +
								"</TerminalParameters>" +
								"<FrontEndExecutable>C:\\Program Files\\Pinicola\\PinicolaGui.exe</FrontEndExecutable>" +
								"<CashBoxCapacity>1000</CashBoxCapacity>" +
							"</Settings>"
						);

					// Selects the root Settings element rather than the document itself.
					return doc.SelectSingleNode("Settings");
				}
			}

		
			public Type InformationControl
			{
				get
				{
					return typeof(GeneralConfigurationInformer);
				}
			}

			public Type ImportForm
			{
				get
				{
					// Null tells the host there is no import form for this plugin.
					return null;
				}
			}

			public Type ConfigurationForm
			{
				get { return typeof(GeneralConfigurationWizard); }
			}

	}
}
