using System;
using System.Windows.Forms;
using SydeVia.Xenus.Configuration;
using System.Xml;
using System.Collections;
using System.Diagnostics;
using Configuration = SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;

namespace SydeVia.PinicolaConfigurator
{
	///<summary>
	///Служебный класс
	///</summary>
	public sealed class Utils
	{
		private const string AssemblyNamePlaceHolderName = "@ASSEMBLYNAME-PLACE-HOLDER@";

		public const string RoootSettingsElementName = "Switcher";

		private Utils()
		{}

		///<summary>
		///Загрузка текстового ресурса из сборки
		///</summary>
		///<param name="fileName">Имя файла</param>
		///<returns>Прочитанный текст</returns>
		private static string GetFileText(string fileName)
		{
			// The resource name is the namespace, a dot and the file name.
			// GetManifestResourceStream returns null for an unknown name, and the StreamReader
			// then throws.
			using (System.IO.Stream st = typeof(Utils).Assembly.GetManifestResourceStream(typeof(Utils).Namespace+"."+fileName))
			using (System.IO.StreamReader sr = new System.IO.StreamReader(st))
			{
				return sr.ReadToEnd();
			}
		}

	}

	public class PinicolaConfiguratorPlugin : SydeVia.Xenus.PluginInterface.IPlugin
	{

		public PinicolaConfiguratorPlugin()
		{}

		#region IPlugin Members

		public bool IsCompatible(XmlNode configurationNode)
		{
			// A null node is rejected here, before the configurator is built from it.
			if (configurationNode == null)
				throw new ArgumentNullException("configurationNode");
			PinicolaConfiguratorClass co = new PinicolaConfiguratorClass(configurationNode);
			return co.IsCompatible();
		}

		/// <summary>
		/// Признак обязательности плагина, возвращаемое значение всегда будет true.
		/// </summary>
		public bool IsNecessary
		{
			// The plugin is always reported as required.
			get
			{return true;}
		}

		/// <summary>
		/// Возвращает группу плагина.
		/// </summary>
		public string Group
		{
			get
			{return "Интерфейс";}
		}

		/// <summary>
		/// Логическое имя плагина
		/// </summary>
		/// <remarks>
		/// Рекомендуется строковый ресурс. Этот текст - заголовок плагина.
		/// </remarks>
		public string Name
		{
			get
			{return "Пользовательский интерфейс.";}
		}

		/// <summary>
		/// Описание плагина
		/// </summary>
		/// <remarks>
		/// Эта информация доступна пользователю внутри некототорой формы.
		/// Необходимо дать краткое, но информативное описание данного плагина.
		/// </remarks>
		public string Description
		{
			get
			{return "Пользовательский интерфейс.";}
		}

		/// <summary>
		/// Путь редактируемого параметра
		/// </summary>
		public string ConfigurationPath
		{
			// The last segment of this path matches the root element name returned by
			// DefaultConfiguration.
			get
			{return "configuration/Quavovel/Settings/FrontEndExecutable";}
		}

		/// <summary>
		/// Значение по умолчанию описываемого параметра
		/// </summary>
		public XmlNode DefaultConfiguration
		{
			get
			{
				XmlDocument xmlDoc = new XmlDocument();
				// Verbatim string, so the backslashes in the path stay literal.
				string xmlString = @"<FrontEndExecutable>C:\Program Files\Pinicola\PinicolaGui.exe</FrontEndExecutable>";
				xmlDoc.LoadXml(xmlString);
				// The returned node belongs to this temporary document; a caller placing it into
				// another XmlDocument has to import it first.
				return xmlDoc.SelectSingleNode("FrontEndExecutable");
			}
		}

		/// <summary>
		/// Тип класса для информирования (простого отображения) параметра(ов)
		/// </summary>
		public Type InformationControl
		{
			get
			{return typeof(PinicolaConfiguratorInformer);}
		}

		/// <summary>
		/// Тип схемы импорта, может быть равна null
		/// </summary>
		public Type ImportForm
		{
			get
			{return null;}
		}

		/// <summary>
		/// Тип визарда редактирования парамета(ов), может быть равен null
		/// </summary>
		public Type ConfigurationForm
		{
			get
			{return null;}
		}

		#endregion
	}

	///<summary>
	///Информирование о параметрах управляющего конфигуратора
	///</summary>
	public class PinicolaConfiguratorInformer : System.Windows.Forms.UserControl
	{
		private Label label1;
		private TextBox textBox_FrontEndExecutable;
		private LinkLabel linkLabel_setup;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		///<summary>
		///Конструктор
		///</summary>
		///<param name="configurationNode">Xml-представление секции настроек</param>
		public PinicolaConfiguratorInformer(XmlNode configurationNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			PinicolaConfiguratorClass cm = new PinicolaConfiguratorClass(configurationNode);
            // The presenter is registered before FeedPresentation, so the value read from the node
            // has a control to go into.
            cm.SetPresenter("FrontEndExecutable", new Configuration.ControlPresenter(textBox_FrontEndExecutable));
			cm.FeedPresentation();
		}

		///<summary>
		///Освобождение ресурсов
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox_FrontEndExecutable = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel_setup = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// textBox_FrontEndExecutable
			// 
			this.textBox_FrontEndExecutable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_FrontEndExecutable.Location = new System.Drawing.Point(16, 80);
			this.textBox_FrontEndExecutable.Name = "textBox_FrontEndExecutable";
			this.textBox_FrontEndExecutable.ReadOnly = true;
			this.textBox_FrontEndExecutable.Size = new System.Drawing.Size(368, 20);
			this.textBox_FrontEndExecutable.TabIndex = 0;
			this.textBox_FrontEndExecutable.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Процесс интерфейса: ";
			// 
			// linkLabel_setup
			// 
			this.linkLabel_setup.Location = new System.Drawing.Point(8, 232);
			this.linkLabel_setup.Name = "linkLabel_setup";
			this.linkLabel_setup.Size = new System.Drawing.Size(72, 23);
			this.linkLabel_setup.TabIndex = 2;
			this.linkLabel_setup.TabStop = true;
			this.linkLabel_setup.Text = "Настроить...";
			this.linkLabel_setup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_setup_LinkClicked);
			// 
			// PinicolaConfiguratorInformer
			// 
			this.Controls.Add(this.linkLabel_setup);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox_FrontEndExecutable);
			this.Name = "PinicolaConfiguratorInformer";
			this.Size = new System.Drawing.Size(400, 272);
			this.ResumeLayout(false);

		}
		#endregion

		///<summary>
		///Запуск процесса настройки интерфейса
		///</summary>
		private void linkLabel_setup_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The path is wrapped in double quotes so that a path with spaces, like the
				// default under Program Files, reaches the designer as one argument. The designer
				// is named without a folder, so the system has to be able to find it by name
				// alone.
				Process.Start(PinicolaConfiguratorClass.InterfaceDesignerProcessName, "\""+textBox_FrontEndExecutable.Text+"\"");
			}
			catch (Exception exc)
			{
				// Any failure to start the designer, such as a missing executable, is shown and
				// swallowed so the informer stays usable.
				MessageBox.Show("An exception occured: "+exc.Message+Environment.NewLine+"At "+exc.Source+Environment.NewLine+"Stack: "+Environment.NewLine + exc.StackTrace, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}

	///<summary>
	///Описание параметров конфигурирования
	///</summary>
	public class PinicolaConfiguratorClass : Configurator
	{
		///<summary>
		///Конструктор
		///</summary>
		///<param name="configurationNode"></param>
		public PinicolaConfiguratorClass(XmlNode configurationNode) : base(configurationNode)
		{
			// The informer binds its text box under this same option name, so the two names are
			// kept identical.
			AddOption("FrontEndExecutable", ".", ".*");
		}

		///<summary>
		///Имя процесса конфигурирования библиотеки Pinicola
		///</summary>
		public static readonly string InterfaceDesignerProcessName = "SydeVia.InterfaceDesigner.exe";
	}

	///<summary>
	///Отображение визарда - конфигурирование параметров библиотеки Pinicola
	///</summary>
	public class PinicolaConfigurationWizard : WizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		///<summary>
		///Конструктор
		///</summary>
		///<param name="configurationNode">Настройка интерфейса</param>
		public PinicolaConfigurationWizard(XmlNode configurationNode)
		{
			components = null;
			InitializeComponent();

			// The single manual page is added with the node and made current right away.
			CurrentPage = Add(typeof(ConfigurationManualPage), configurationNode);

			// The size is set after InitializeComponent so designer code cannot override it.
			Size = new System.Drawing.Size(800, 600);
		}

		///<summary>
		///Освобождение ресурсов
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}

	///<summary>
	///Страница ручной настройки
	///</summary>
	public class ConfigurationManualPage : WizardPage
	{
		private System.ComponentModel.IContainer components = null;

		///<summary>
		///Конструктор
		///</summary>
		///<param name="configurationNode">Настройка интерфейса</param>
		public ConfigurationManualPage(XmlNode configurationNode)
		{
			InitializeComponent();
		}

		///<summary>
		///Освобождение ресурсов
		///</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		///<summary>
		///Метод для поддержки конструктора - не изменяйте 
		///содержимое этого метода с помощью редактора кода.
		///</summary>
		private void InitializeComponent()
		{
			this.Name = "ConfigurationManualPage";
			this.Load += new System.EventHandler(this.ConfigurationManualPage_Load);
			this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.ConfigurationManualPage_PageChange);

		}
		#endregion

		///<summary>
		///Смена страницы
		///</summary>
		///<returns></returns>
		private bool ConfigurationManualPage_PageChange()
		{
			try
			{
				// The page accepts the settings as they are, so leaving it is always allowed.
				return true;
			}
			catch (Exception exc)
			{
				// Same precondition as in Load: the page has to sit inside a WizardForm.
				WizardForm f = (WizardForm)FindForm();
				MessageBox.Show(f, exc.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		///<summary>
		///Загрузка страницы
		///</summary>
		private void ConfigurationManualPage_Load(object sender, System.EventArgs e)
		{
			// The page has to be hosted in a WizardForm; otherwise the cast throws, or f is null
			// when the page has no form yet.
			WizardForm f = (WizardForm)FindForm();
			f.CancelEnabled = true;
			// This is the only page of the wizard, so it is marked as the final one.
			f.IsFinalPage = true;
			try
			{
				f.NextEnabled = true;
			}
			catch (ArgumentException exc)
			{
				MessageBox.Show(f, exc.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
