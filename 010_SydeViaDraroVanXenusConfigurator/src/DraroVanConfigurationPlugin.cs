using System;
using System.Xml;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.DraroVan.XenusConfigurator
{
/// <summary>
/// Плагин конфигурации адаптера купюро-приемника.
/// </summary>
public class DraroVanConfigurationPlugin: IPlugin
{
	public DraroVanConfigurationPlugin()
	{
	}
	
	/// <summary>
	/// Builds a configurator on the given node and reports whether the node matches its options,
	/// including the assembly name.
	/// </summary>
	public bool IsCompatible(XmlNode configurationNode)
	{
		if(configurationNode == null)
		{
			throw new ArgumentNullException("configurationNode");
		}

		DraroVanConfigurator configurator = new DraroVanConfigurator(configurationNode);
		return configurator.IsCompatible();
	}
	
	/// <summary>
	/// Является ли плагин обязательным.
	/// </summary>
	public bool IsNecessary
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Имя группы в списке.
	/// </summary>
	public string Group
	{
		get
		{
			return "Адаптеры";
		}
	}
	
	/// <summary>
	/// Имя в списке.
	/// </summary>
	public string Name
	{
		get
		{
			return "Адаптер купюро-приемника";
		}
	}
	
	/// <summary>
	/// Описание плагина.
	/// </summary>
	public string Description
	{
		get
		{
			return "Адаптер купюро-приемника";
		}
	}

	/// <summary>
	/// Путь в XML конфигурации.
	/// </summary>
	/// <remarks>
	/// Например, "configuration/Quavovel/Adapters".
	/// </remarks>
	public string ConfigurationPath
	{
		get
		{
			return "configuration/Quavovel/Adapters/BillAcceptor";
		}
	}
	
	/// <summary>
	/// Конфигурация установки по-умолчанию.
	/// Является курсором типа XmlNode.
	/// </summary>
	public XmlNode DefaultConfiguration
	{
		get
		{
			// Parsed anew on every read, so callers each receive their own document.
			return Utils.GetConfigurationNode(Utils.GetDefaultConfiguration());
		}
	}
	
	/// <summary>
	/// Тип элемента управления информированием об изменениях в конфигурации.
	/// </summary>
	/// <remarks>
	/// Класс должен быть унаследованным от ConfigurationInformerCtrl.
	/// </remarks>
	public System.Type InformationControl
	{
		get
		{
			return typeof(ConfigurationInformerCtrl);
		}
	}

	/// <summary>
	/// Тип формы импорта конфигурации. Наследуется от класса ConfigurationImporter.
	/// </summary>
	public System.Type ImportForm
	{
		get
		{
			// No import form is supplied for this plug-in.
			return null;
		}
	}
	
	/// <summary>
	/// Тип формы конфигурации. Наследуется от класса ConfigurationForm.
	/// </summary>
	public System.Type ConfigurationForm
	{
		get
		{
			return typeof(ConfigurationWizardFrm);
		}
	}

}
}
