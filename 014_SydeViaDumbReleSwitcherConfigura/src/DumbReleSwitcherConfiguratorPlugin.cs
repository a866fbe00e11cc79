using System;
using System.Xml;
using SydeVia.Xenus.PluginInterface;
	

namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Плагин настройки адаптера контроллера питания.
	/// </summary>
	public class DumbReleSwitcherConfiguratorPlugin: IPlugin
	{
		#region Конструкторы / Деструкторы.
		
		/// <summary>
		/// The plugin host creates this type itself, so it needs a public parameterless
		/// constructor.
		/// </summary>
		public DumbReleSwitcherConfiguratorPlugin()
			:base()
		{
		}

		#endregion Конструкторы / Деструкторы.
	
		public bool IsCompatible(XmlNode configurationNode)
		{
			// A null node is rejected here rather than being handed to the configurator.
			if(configurationNode == null)
			{
				throw new ArgumentNullException("configurationNode");
			}

			// The compatibility rules are the options registered in the configurator's
			// constructor.
			DumbReleSwitcherConfiguratorClass configurator = new DumbReleSwitcherConfiguratorClass(configurationNode);
			return configurator.IsCompatible();
		}

		#region Свойства.

		/// <summary>
		/// Always true, so the host treats this adapter as required.
		/// </summary>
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
				return "Контроллер питания \"немого\" реле.";
			}
		}

		/// <summary>
		///	Путь для сохранения конфигурации.
		/// </summary>
		public string ConfigurationPath
		{
			get
			{
				return "configuration/Quavovel/Adapters/Switcher";
			}
		}

		/// <summary>
		/// Текст значения по умолчанию для конфигурации.
		/// </summary>
		public XmlNode DefaultConfiguration
		{
			get
			{
				// A fresh document is built from the embedded default on every read, so callers
				// never share one node.
				return Utils.GetConfigurationNode(Utils.GetDefaultConfiguration());
			}
		}

		/// <summary>
		///	Класс с информационным интерфейсом Плагина.
		/// </summary>
		public Type InformationControl
		{
			get
			{
				return typeof(DumbReleSwitcherConfiguratorInformer);
			}
		}

		/// <summary>
		///	Класс с интерфейсом импорта.
		/// </summary>
		public  Type ImportForm 
		{ 
			get 
			{
				// No import form is offered for this adapter.
				return null;
			} 
		}
		
		/// <summary>
		///	Класс с интерфейсом настройки.
		/// </summary>
		public Type ConfigurationForm 
		{ 	
			get 
			{
				return typeof(DumbReleSwitcherConfiguratorWizard); 
			} 
		}

		#endregion Свойства.

	}

}
