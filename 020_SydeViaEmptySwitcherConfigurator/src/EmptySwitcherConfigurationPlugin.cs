using System;
using System.Xml;

namespace SydeVia.EmptySwitcherConfigurator
{
    public class EmptySwitcherConfigurationPlugin : SydeVia.Xenus.PluginInterface.IPlugin
    {
        public EmptySwitcherConfigurationPlugin()
        {
        }

        /// <summary>
        /// A null node is rejected with ArgumentNullException; otherwise the decision is left to a
        /// new EmptySwitcherConfiguratorClass built on the given node.
        /// </summary>
        public System.Boolean IsCompatible(XmlNode configurationNode)
        {
            if (configurationNode == null)
            {
                throw (new ArgumentNullException("configurationNode"));
            }

            EmptySwitcherConfiguratorClass emptySwitcherConfiguratorClass = new EmptySwitcherConfiguratorClass( configurationNode);
            return emptySwitcherConfiguratorClass.IsCompatible();
        }

        /// <summary>
        /// Необходимость плагина.
        /// Если true - конфигурирование является обязательным для корректной работы сценария.
        /// </summary>
        public System.Boolean IsNecessary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Группа плагина (используется для отображения плагина в панели конфгурирования, 
        /// а так же для переключения панелей группы конфигурационных блоков).
        /// </summary>
        public System.String Group
        {
            get
            {
                return "Адаптеры";
            }
        }

        /// <summary>
        /// Имя плагина (используется для отображения плагина на панели конфигурирования).
        /// </summary>
        public System.String Name
        {
            get
            {
                return "Адаптер контроллера питания.";
            }
        }

        /// <summary>
        /// Описание плагина, (используется для отображения плагина на панели конфигурирования).
        /// </summary>
        public System.String Description
        {
            get
            {
                return "Заглушка контроллера питания";
            }
        }

        /// <summary>
        /// Путь в XML файле конфигурации, к соответствующей
        /// данному плагину, секции.
        /// </summary>
        public System.String ConfigurationPath
        {
            get
            {
                return "configuration/Quavovel/Adapters/Switcher";
            }

        }

        /// <summary>
        ///Конфигурация по умолчанию
        /// </summary>
        public XmlNode DefaultConfiguration
        {
            get
            {
                XmlDocument xmlDocument = new XmlDocument();
                // The assembly attribute is taken from
                // EmptySwitcherConfiguratorClass.assemblyName, the same value the compatibility
                // option is built from, so both change together.
                xmlDocument.InnerXml = "<Switcher assembly=\"" + EmptySwitcherConfiguratorClass.assemblyName + "\" />";
                // Each call returns a node owned by a new XmlDocument; inserting it into another
                // document needs ImportNode first.
                return xmlDocument.SelectSingleNode("Switcher");
            }
        }

        /// <summary>
        /// Тип формы, отображающей состояние конфигурации.
        /// </summary>
        public Type InformationControl
        {
            get
            {
                // The informer's only constructor takes the configuration node.
                return typeof(EmptySwitcherConfigurationInformer);
            }
        }

        /// <summary>
        /// Тип формы, отображающей состояние
        /// импорта конфигурации.
        /// </summary>
        public Type ImportForm
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Тип формы, позволяющей изменить конфигурацию.
        /// </summary>
        public Type ConfigurationForm
        {
            get
            {
                // No editing form is offered; the default section carries only the assembly
                // attribute.
                return null;
            }
        }
    }
}
