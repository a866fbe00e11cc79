/*
 * Plugs the card-acceptor adapter into the host's plugin interface. It reports fixed group, name
 * and description strings, the path of its configuration node and a default node. It also gives
 * the types of its read-only view and its editing wizard. Compatibility checks go to a fresh
 * CaldaNorClass built on the given node.
 */
using System;
using System.Xml;

using SydeVia.Xenus.PluginInterface;

namespace SydeVia.CaldaNor
{
	public class CaldaNorPlugin : IPlugin
	{
		public CaldaNorPlugin()
		{
		}
		
		/// <summary>
		/// A new configurator is built on each call; nothing is cached between checks.
		/// </summary>
		public bool IsCompatible(XmlNode configurationNode)
		{
			CaldaNorClass plugin = 
				new CaldaNorClass(configurationNode);
			return plugin.IsCompatible();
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
				return "Адаптер картоприемника.";
			}
		}
		public string Description
		{
			get
			{
				return "Картоприемник RALMEBEX";
			}
		}
		public string ConfigurationPath
		{
			get
			{
				return "configuration/Quavovel/Adapters/CardAcceptor";
			}
		}
		public XmlNode DefaultConfiguration
		{
			get
			{
				XmlDocument document = new XmlDocument();
				// The defaults have to pass the options in CaldaNorClass. The assembly attribute
				// reuses assemblyName, and every value is digits only.
				string configXml = 
					"<CardAcceptor " +
					@"assembly=""" + CaldaNorClass.assemblyName + @""">" + 
					"<PurseNumber>1</PurseNumber>" 
					+ "<WaitCardTimeout>15</WaitCardTimeout>" + 
					"<AuthorizationTimeout>20</AuthorizationTimeout>" + 
					"<CheckCardSamplingTime>500</CheckCardSamplingTime>" +
					"</CardAcceptor>";
				document.InnerXml = configXml;
				// Returns the root element rather than the document, so the node's name matches
				// the last segment of ConfigurationPath.
				return document.SelectSingleNode("CardAcceptor");
			}
		}
		public Type InformationControl
		{
			get
			{
				return typeof(CaldaNorInformer);
			}
		}
		public Type ImportForm
		{
			get
			{
				// No import form is offered for this adapter.
				return null;
			}
		}
		public Type ConfigurationForm
		{
			get
			{
				return typeof(CaldaNorWizard);
			}
		}
	}
}
