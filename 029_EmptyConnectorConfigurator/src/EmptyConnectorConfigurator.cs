using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.PluginInterface;

namespace EmptyConnectorConfigurator
{
    /// <summary>
    /// Класс конфигуратора адаптера подключения.
    /// </summary>
    public class EmptyConnectorConfiguratorClass : Configurator
    {
        /// <summary>
        /// Сборка с адаптером подключения.
        /// </summary>
        public static string assemblyName  = "EmptyConnector";

        /// <summary>
        /// Конструктор с параметрами.
        /// </summary>
        /// <param name="configurationNode">Узел конфигурации адаптера сервиса подключения.</param>
        public EmptyConnectorConfiguratorClass(XmlNode configurationNode)
            : base(configurationNode)
        {
            // дополнительные элементы конфигурации
            AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
        }
    }

    /// <summary>
    /// Конфигурационный плагин адаптера подключения.
    /// </summary>
    public class EmptyConnectorConfigurationPlugin : IPlugin
    {
        #region Реализация IPlugin

        /// <summary>
        /// Проверка, может ли плагин обработать указанный участок конфигурации.
        /// </summary>
        /// <param name="configurationNode">Участок конфигурации для проверки.</param>
        /// <returns>Признак того, что плагин может обработать указанный участок конфигурации.</returns>
        public bool IsCompatible(XmlNode configurationNode)
        {
            // Compatibility is decided by the configurator, whose constructor registers the
            // assembly attribute as an option matched against a pattern built from assemblyName.
            EmptyConnectorConfiguratorClass result = new EmptyConnectorConfiguratorClass(configurationNode);
            return result.IsCompatible();
        }

        /// <summary>
        /// Должен ли плагин присутствовать в любом случае (программа не может работать без него).
        /// </summary>
        public bool IsNecessary
        { 
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Группа плагина.
        /// </summary>
        public string Group
        { 
            get 
            {
                return "Адаптеры";
            }
        }

        /// <summary>
        /// Название плагина.
        /// </summary>
        public string Name
        { 
            get 
            {
                return "Адаптер подключения.";
            }
        }  

        /// <summary>
        /// Описание плагина.
        /// </summary>
        public string Description
        { 
            get 
            {
                return "Заглушка адаптера подключения.";
            }
        }  
        
        /// <summary>
        /// Конфигурация к которой относится плагин.
        /// </summary>
        public string ConfigurationPath
        { 
            get 
            {
                // The last segment matches the root element name of the default section.
                return "configuration/Quavovel/Adapters/Connector";
            }
        }  

        /// <summary>
        /// Конфигурация по-умолчанию.
        /// </summary>
        public XmlNode DefaultConfiguration
        { 
            get 
            {
                XmlDocument doc = new XmlDocument();
                // The assembly attribute comes from the same assemblyName the compatibility check
                // matches, so changing assemblyName changes both the default section and which
                // sections are accepted.
                string docString = "<Connector assembly=\"" + EmptyConnectorConfiguratorClass.assemblyName + "\">";

                // The element stays empty because the adapter has no settings besides the
                // assembly.
                docString += "</Connector>";
                // Parsing throws an XmlException if assemblyName holds a quote or angle bracket,
                // because it is concatenated in without escaping.
                doc.InnerXml = docString;
                // A new document is built on every get, so each call returns a separate node that
                // belongs to that document and has to be imported before it is added to another
                // one.
                XmlNode result = doc.SelectSingleNode("Connector");
                return result;
            }
        }

        /// <summary>
        /// Информационный контрол.
        /// </summary>
        public Type InformationControl
        { 
            get 
            {
                // This returns a type, not an instance, and the panel shows fixed text without
                // reading the node passed to its constructor.
                return typeof(EmptyConnectorConfigurationInformer);
            }
        }  

        /// <summary>
        /// Форма для импорта из другой конфигурации.
        /// </summary>
        public Type ImportForm
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Форма для конфигурирования.
        /// </summary>
        public Type ConfigurationForm
        {
            get 
            {
                // No configuration form is offered, so only the information panel describes this
                // adapter.
                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Информационный компонент для отображения конфигурации адаптера подключения.
    /// </summary>
    public class EmptyConnectorConfigurationInformer : UserControl
    {
        /// <summary>
        /// Необходимая переменная конструктора.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public EmptyConnectorConfigurationInformer(XmlNode configurationNode)
        {
            // Этот вызов необходим для поддержки конструктора форм Windows.Forms.
            InitializeComponent();
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Base disposal runs whether or not disposing is true.
            base.Dispose( disposing );
        }

		#region Код, автоматически созданный конструктором компонентов

		/// <summary>
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(464, 400);
            this.label1.TabIndex = 3;
            this.label1.Text = "Данный адаптер является заглушкой, предназначенной для отключения возможности соед" +
                "инения.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EmptyConnectorConfigurationInformer
            // 
            this.Controls.Add(this.label1);
            this.Name = "EmptyConnectorConfigurationInformer";
            this.Size = new System.Drawing.Size(464, 400);
            this.ResumeLayout(false);

		}
		#endregion
    }
}
