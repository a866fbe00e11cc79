/*
 * Main window of a designer that opens a front-end program or its .config file, reads an interface
 * filename from that config, loads a DataModel from it and hands the model to up to four owned
 * editor windows. A Descriptor is filled from the command line or the Open dialog; OpenModel fills
 * in whichever of exe or config name is missing, sets basePath to the config's directory, reads
 * the interface name and builds the model, then passes it to every open editor and updates the
 * title. Editors are created on first request, toggled hidden or shown on later requests, and
 * forgotten when closed so the next request builds a new one. The resource and provider editors
 * get the form's CommandProcessor, whose Undo and Redo are bound to Ctrl+Z and Ctrl+Y here.
 * Unsaved changes trigger a save prompt on exit or close, and Run saves before starting the
 * program.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace SydeVia.InterfaceDesigner
{
	public class MainForm : System.Windows.Forms.Form
	{

		#region "Auxilliary functions & data"
        /// <summary>
        /// Descriptor
        /// </summary>
		public class Descriptor
		{
			/// <summary>
			/// basePath is the directory of the config file and becomes the model's BaseURI; the
			/// other names may be given partially and are completed by LoadInterfaceDescriptor;
			/// interfaceName is read from the config.
			/// </summary>
			public string basePath;
			public string frontendProcName;
			public string frontendConfigName;
			public string interfaceName;

            /// <summary>
            /// Constructor
            /// </summary>
			public Descriptor()
			{
				Clear();
			}

            /// <summary>
            /// Clear descriptor values
            /// </summary>
			public void Clear()
			{
				// Empty strings mean "not given", which is what LoadInterfaceDescriptor tests, so
				// a reused descriptor keeps nothing from a previous file.
				basePath = frontendProcName = frontendConfigName = interfaceName = string.Empty;
			}
		}

        /// <summary>
        /// ShowResourseDelegate
        /// </summary>
        /// <param name="resourceID"></param>
		public delegate void ShowResourceDelegate(string resourceID);

        /// <summary>
        /// ShowProviderDelegate
        /// </summary>
        /// <param name="providerID"></param>
		public delegate void ShowProviderDelegate(string providerID);
		#endregion
        #region "Auxillary data"
        /// <summary>
        /// Config extenstion
        /// </summary>
        private static readonly string ConfigExtenstion = ".config";
        /// <summary>
        /// Interface filename tag name
        /// </summary>
        private static readonly string InterfaceFilenameTagName = "//Pinicola/InterfaceFilename";
        #endregion

        #region "Auxillary functions"
        /// <summary>
        /// Load interface name
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
		private bool LoadInterfaceName(Descriptor descriptor)
		{
			XmlDocument configDocument = new XmlDocument();

			// Load throws on a missing or malformed file; the exception reaches OpenModel's catch.
			configDocument.Load(descriptor.frontendConfigName);

			// The XPath starts with "//", so the tag is found anywhere in the document, and the
			// first match is used.
			XmlNode nameNode = configDocument.DocumentElement.SelectSingleNode(InterfaceFilenameTagName);

            if(nameNode == null)
            {
                // This exception is caught in OpenModel and shown as a warning box.
                throw new System.ArgumentException("Не найден тэг '" + MainForm.InterfaceFilenameTagName + "' в указанном конфигурационном файле '" + descriptor.frontendProcName + "'.");
            }

			// This text is later passed to DataModel.Load after BaseURI is set to basePath.
			descriptor.interfaceName = nameNode.InnerText;

			// The method either returns true or throws, so LoadInterfaceDescriptor never gets
			// false from it.
			return true;
		}

        /// <summary>
        /// Load interface descriptor
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
		private bool LoadInterfaceDescriptor(Descriptor descriptor)
		{
			// Returns false only when neither an exe nor a config name was given, such as a start
			// without arguments; OpenModel then does nothing.
			if(string.Empty == descriptor.frontendProcName || null == descriptor.frontendProcName)
			{
				if(string.Empty == descriptor.frontendConfigName || null == descriptor.frontendConfigName)
				{
					return false;
				}
			}

            // File.Exists returns false for null or empty paths, so this throws when neither named
            // file exists on disk.
            if(!File.Exists(descriptor.frontendProcName) && !File.Exists(descriptor.frontendConfigName))
			{
				throw new System.ArgumentException("Указанный конфигурационный файл не найден.");
			}
            
			if(File.Exists(descriptor.frontendProcName))
            {
				if(string.Empty == descriptor.frontendConfigName || null == descriptor.frontendConfigName)
                {
					// Derives the config from the exe, e.g. "C:\app\Front.exe" becomes
					// "C:\app\Front.exe.config"; an explicitly given config name is kept.
					descriptor.frontendConfigName = descriptor.frontendProcName + MainForm.ConfigExtenstion;
				}
			}
			else
            {
                if(File.Exists(descriptor.frontendConfigName))
                {
                    if(string.Empty == descriptor.frontendProcName || null == descriptor.frontendProcName)
                    {
                        // Strips ".config" to recover the exe name, e.g. "Front.exe.config"
                        // becomes "Front.exe"; Replace removes every occurrence of the text.
                        descriptor.frontendProcName = descriptor.frontendConfigName.Replace(MainForm.ConfigExtenstion, "");
                    }
                }
			}

			// E.g. "D:\x\Front.exe.config" gives basePath "D:\x"; relative names are first made
			// absolute against the current directory.
			descriptor.basePath = Path.GetDirectoryName(Path.GetFullPath(descriptor.frontendConfigName));

			return LoadInterfaceName(descriptor);
		}

        /// <summary>
        /// Load data model
        /// </summary>
        /// <param name="descriptor"></param>
		private void LoadDataModel(Descriptor descriptor)
		{
			// The model is fully loaded before it replaces dataModel, so if Load throws the
			// previous model stays in place and no editor is re-presented.
			DataModel model = new DataModel();

			model.BaseURI = descriptor.basePath;

			model.Load(descriptor.interfaceName);

			// The handler is attached only after Load returns, so title updates follow edits made
			// after loading.
			model.OnDataChanged += new DataModel.ResourceChangedEvent(this.dataModel_OnDataChanged);

			dataModel = model;
		}

        /// <summary>
        /// Open model
        /// </summary>
        /// <param name="descriptor"></param>
		private void OpenModel(Descriptor descriptor)
		{
			// The wait cursor is reset in finally, on the early return and on exceptions as well.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				if(false == LoadInterfaceDescriptor(descriptor))
				{
					return;
				}

				LoadDataModel(descriptor);

				// Only editors that are currently open get the new model; closed ones receive it
				// when reopened through the Do* methods.
				if(null != resourceView)
				{
					resourceView.PresentModel(dataModel);
				}

				if(null != providersView)
				{
					providersView.PresentModel(dataModel);
				}

				if(null != menuesView)
				{
					menuesView.PresentModel(dataModel);
				}

				if(null != resourceValidator)
				{
					resourceValidator.PresentModel(dataModel);
				}

				// With formName "Interface Designer" the title becomes "Interface Designer - "
				// followed by the model's URI.
				this.Text = formName + nameSeparator + dataModel.ModelBaseUri;
			}
			catch(Exception e)
			{
				// Missing files, a missing tag or XML errors all end here as a warning, leaving
				// the earlier model and title as they were.
				MessageBox.Show("Exception: " + e.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Show resource view
        /// </summary>
		private void DoShowResourceView()
		{
			// Created on first use; as an owned form it stays above the main window and is
			// minimized and closed with it.
			if(null == resourceView)
			{
				resourceView = new ResourceEditor.ResourcesView(commandProcessor);
				// The Closed handler nulls the field so a closed editor is rebuilt next time
				// rather than reused.
				resourceView.Closed += new System.EventHandler(this.resourceView_Closed);
				AddOwnedForm(resourceView);
			}

            // A second request while visible hides the editor and skips re-presenting the model.
            if(true == resourceView.Visible)
			{
				resourceView.Hide();

				return;
			}

			// The model is presented before each Show so a reopened editor displays the current
			// dataModel, which is null if nothing has been opened.
			resourceView.PresentModel(dataModel);

			resourceView.Show();
		}

        /// <summary>
        /// Show providers view
        /// </summary>
		private void DoShowProvidersView()
		{
			if(null == providersView)
			{
				providersView = new ProviderEditor.ProvidersView(commandProcessor);
				providersView.Closed += new System.EventHandler(this.providersView_Closed);
				// Lets the providers editor ask the main form to jump to a resource in the
				// resources editor.
				providersView.SetResourcePresenter(new ShowResourceDelegate(this.DoShowResource));
				AddOwnedForm(providersView);
			}

            if(true == providersView.Visible)
			{
				providersView.Hide();

				return;
			}

			providersView.PresentModel(dataModel);

			providersView.Show();
		}

        /// <summary>
        /// Show menues view
        /// </summary>
		private void DoShowMenuesView()
		{
			if(null == menuesView)
			{
				menuesView = new MenuEditor.MenuView();
				menuesView.Closed += new System.EventHandler(this.menuesView_Closed);
				menuesView.SetResourcePresenter(new ShowResourceDelegate(this.DoShowResource));
				// The menu editor can navigate to both resources and providers through these
				// callbacks.
				menuesView.SetProviderPresenter(new ShowProviderDelegate(this.DoShowProvider));
				AddOwnedForm(menuesView);
			}

			if(true == menuesView.Visible)
			{
				menuesView.Hide();

				return;
			}

			menuesView.PresentModel(dataModel);

			menuesView.Show();
		}

        /// <summary>
        /// Show resource validator
        /// </summary>
		private void DoShowResourceValidator()
		{
			if(null == resourceValidator)
			{
				// Unlike the two editors above, the validator and menu editor are built without
				// the shared CommandProcessor.
				resourceValidator = new ResourceValidator();
				resourceValidator.Closed += new System.EventHandler(this.resourceValidator_Closed);
				AddOwnedForm(resourceValidator);
			}

			if(true == resourceValidator.Visible)
			{
				resourceValidator.Hide();

				return;
			}

			resourceValidator.PresentModel(dataModel);

			resourceValidator.Show();
		}

        /// <summary>
        /// DoShowResource
        /// </summary>
        /// <param name="resourceName"></param>
		private void DoShowResource(string resourceName)
		{
			if(null == resourceView)
			{
				// Creates and shows the resources editor when none exists yet.
				DoShowResourceView();
			}

            // Focus moves to the editor only when it reports the resource was found.
            if(true == resourceView.ShowResource(resourceName))
			{
				resourceView.Focus();
			}
		}

        /// <summary>
        /// Do show provider
        /// </summary>
        /// <param name="providerID"></param>
		private void DoShowProvider(string providerID)
		{
			if(null == providersView)
			{
				DoShowProvidersView();
			}

            if(true == providersView.ShowProvider(providerID))
			{
				providersView.Focus();
			}
		}

        /// <summary>
        /// Do save
        /// </summary>
		private void DoSave()
		{
            if(null != dataModel)
			{
				// Writes back to the same URI the model was loaded from.
				dataModel.Save(dataModel.ModelBaseUri);

				// Resetting the title drops the "*" and change message added by
				// dataModel_OnDataChanged.
				this.Text = formName;
				this.Text = this.Text + nameSeparator + dataModel.ModelBaseUri;
			}
		}

        /// <summary>
        /// Do exit
        /// </summary>
		private void DoExit()
		{
            // OnExit returns false only when the user cancels the save prompt.
            if(OnExit())
			{
				Application.Exit();
			}
		}

        /// <summary>
        /// On Exit
        /// </summary>
        /// <returns></returns>
		bool OnExit()
		{
            // With no model or no changes the exit proceeds without asking.
            if(null == dataModel || false == dataModel.IsModified)
			{
				return true;
			}

			DialogResult result = MessageBox.Show(
				this,
				"Все не сохранённые изменения будут утеряны. Сохранить сейчас?",
				"Уже уходите?",
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question);

            // Cancel stops the exit, Yes saves and then exits, No discards changes and exits.
            switch(result)
			{
				case DialogResult.Cancel:
				{
					return false;
				}

				case DialogResult.Yes:
				{
					DoSave();
					break;
				}

				case DialogResult.No:
				{
					break;
				}
			}

			return true;
		}
		#endregion
		#region "MS Windows related"
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
		static void Main(string[] args)
		{
            Application.EnableVisualStyles();
            Application.DoEvents();

			MainForm.Descriptor descriptor = new MainForm.Descriptor();

            // Only the first argument is used, and extension matching is case-sensitive, so
            // "App.EXE" leaves the descriptor empty and the form opens without a model.
            if(args.Length > 0)
			{
                // GetExtension can throw for an invalid path; the error is shown and the form
                // still starts.
                try
				{
					String extString = Path.GetExtension(args[0]);
                    
                    if(extString == MainForm.ConfigExtenstion)
					{
						descriptor.frontendConfigName = args[0];
					}
                    else
                    if(extString == ".exe")
					{
						descriptor.frontendProcName = args[0];
					}
				}
                catch(Exception e)
				{
					MessageBox.Show(
						string.Format("Exception: {0}{1}", Environment.NewLine, e.Message), 
						"Exception", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning);
				}
			}

            Application.Run(new MainForm(descriptor));
		}
		#endregion
		#region "Windows Form Designer generated code"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="descriptor"></param>
        public MainForm(Descriptor descriptor)
		{
			InitializeComponent();
			// The descriptor is kept rather than loaded here; MainForm_Load opens it, and the Open
			// menu and Run reuse it.
			initialDescriptor = descriptor;
		}
        #endregion

        #region "Variables declaration"

        /// <summary>
        /// Menu item
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem1;
        /// <summary>
        /// Menu item
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem3;
        /// <summary>
        /// Main menu
        /// </summary>
		private System.Windows.Forms.MainMenu mainMenu;
        /// <summary>
        /// Menu item_ Open
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_Open;
        /// <summary>
        /// Menu itemExit 
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_Exit;
        /// <summary>
        /// Menu item_ Resource View
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_ResourceView;
        /// <summary>
        /// Menu item_ Providers View
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_ProvidersView;
        /// <summary>
        /// Menu item_ Menues View
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_MenuesView;
        /// <summary>
        /// Open file dialog
        /// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// Menu item_ Save
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_Save;
        /// <summary>
        /// Menu item_ run
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_run;
        /// <summary>
        /// Menu item 2
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem2;
        /// <summary>
        /// Menu item_ res validator
        /// </summary>
		private System.Windows.Forms.MenuItem menuItem_resValidator;

        /// <summary>
        /// Required designer variable
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Initial descriptor
        /// </summary>
		private MainForm.Descriptor initialDescriptor;
        /// <summary>
        /// Data model
        /// </summary>
		private DataModel dataModel;
        /// <summary>
        /// Resource view
        /// </summary>
		private ResourceEditor.ResourcesView resourceView;
        /// <summary>
        /// Providers view
        /// </summary>
		private ProviderEditor.ProvidersView providersView;
        /// <summary>
        /// Menues view
        /// </summary>
		private MenuEditor.MenuView menuesView;
        /// <summary>
        /// Resource validator
        /// </summary>
		private ResourceValidator resourceValidator;

        /// <summary>
        /// Form name
        /// </summary>
		private string formName;
        /// <summary>
        /// Modified sign
        /// </summary>
		private readonly string modifiedSign = "*";
        /// <summary>
        /// Name separator
        /// </summary>
		private readonly string nameSeparator = " - ";

        /// <summary>
        /// Given to the resources and providers editors so their commands share one undo history
        /// driven by MainForm_KeyDown.
        /// </summary>
        private CommandProcessor commandProcessor = new CommandProcessor();

        #endregion

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
		protected override void Dispose(bool disposing)
		{
            if(disposing)
            {
                if(components != null)
                {
					components.Dispose();
                }
            }
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem_Open = new System.Windows.Forms.MenuItem();
			this.menuItem_Save = new System.Windows.Forms.MenuItem();
			this.menuItem_Exit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem_ResourceView = new System.Windows.Forms.MenuItem();
			this.menuItem_ProvidersView = new System.Windows.Forms.MenuItem();
			this.menuItem_MenuesView = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem_resValidator = new System.Windows.Forms.MenuItem();
			this.menuItem_run = new System.Windows.Forms.MenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem3,
																					  this.menuItem2,
																					  this.menuItem_run});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem_Open,
																					   this.menuItem_Save,
																					   this.menuItem_Exit});
			this.menuItem1.Text = "&Файл";
			// 
			// menuItem_Open
			// 
			this.menuItem_Open.Index = 0;
			this.menuItem_Open.Text = "&Открыть...";
			this.menuItem_Open.Click += new System.EventHandler(this.menuItem_Open_Click);
			// 
			// menuItem_Save
			// 
			this.menuItem_Save.Index = 1;
			this.menuItem_Save.Text = "Сохранить";
			this.menuItem_Save.Click += new System.EventHandler(this.menuItem_Save_Click);
			// 
			// menuItem_Exit
			// 
			this.menuItem_Exit.Index = 2;
			this.menuItem_Exit.Text = "В&ыход";
			this.menuItem_Exit.Click += new System.EventHandler(this.menuItem_Exit_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem_ResourceView,
																					   this.menuItem_ProvidersView,
																					   this.menuItem_MenuesView});
			this.menuItem3.Text = "&Редакторы";
			// 
			// menuItem_ResourceView
			// 
			this.menuItem_ResourceView.Index = 0;
			this.menuItem_ResourceView.Text = "&Редактор ресурсов";
			this.menuItem_ResourceView.Click += new System.EventHandler(this.menuItem_ResourceView_Click);
			// 
			// menuItem_ProvidersView
			// 
			this.menuItem_ProvidersView.Index = 1;
			this.menuItem_ProvidersView.Text = "&Редактор провайдеров";
			this.menuItem_ProvidersView.Click += new System.EventHandler(this.menuItem_ProvidersView_Click);
			// 
			// menuItem_MenuesView
			// 
			this.menuItem_MenuesView.Index = 2;
			this.menuItem_MenuesView.Text = "&Редактор меню";
			this.menuItem_MenuesView.Click += new System.EventHandler(this.menuItem_MenuesView_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem_resValidator});
			this.menuItem2.Text = "Инструменты";
			// 
			// menuItem_resValidator
			// 
			this.menuItem_resValidator.Index = 0;
			this.menuItem_resValidator.Text = "Проверка ресурсов...";
			this.menuItem_resValidator.Click += new System.EventHandler(this.menuItem_resValidator_Click);
			// 
			// menuItem_run
			// 
			this.menuItem_run.Index = 3;
			this.menuItem_run.Shortcut = System.Windows.Forms.Shortcut.CtrlF5;
			this.menuItem_run.Text = "Запуск!";
			this.menuItem_run.Click += new System.EventHandler(this.menuItem_run_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "Interface Designer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);

		}
		#endregion

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Captures the designer-set title before OpenModel changes Text; every later title is
			// built on this prefix.
			formName = this.Text;
			OpenModel(initialDescriptor);
		}

        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if(!OnExit())
			{
				// Cancelling the prompt keeps the window and application open.
				e.Cancel = true;
			}
		}

		private void menuItem_Save_Click(object sender, System.EventArgs e)
		{
			DoSave();
		}

		private void menuItem_Exit_Click(object sender, System.EventArgs e)
		{
			DoExit();
		}

		private void menuItem_ResourceView_Click(object sender, System.EventArgs e)
		{
			DoShowResourceView();
		}

		private void menuItem_ProvidersView_Click(object sender, System.EventArgs e)
		{
			DoShowProvidersView();
		}

		private void menuItem_MenuesView_Click(object sender, System.EventArgs e)
		{
			DoShowMenuesView();
		}

		private void menuItem_resValidator_Click(object sender, System.EventArgs e)
		{
			DoShowResourceValidator();
		}

		private void menuItem_Open_Click(object sender, System.EventArgs e)
		{
			// Filter indices are 1 for exe, 2 for config and 3 for all files; config is
			// preselected.
			openFileDialog.Filter = "Executeable files (*.exe)|*.exe|Config files (*" + MainForm.ConfigExtenstion + ")|*" + MainForm.ConfigExtenstion +"|All files (*.*)|*.*";
			openFileDialog.CheckFileExists = true;
			openFileDialog.FilterIndex = 2;
			openFileDialog.RestoreDirectory = true;

			if(DialogResult.OK == openFileDialog.ShowDialog())
			{
				// Clearing first keeps names from the previously opened file out of the new
				// resolution.
				initialDescriptor.Clear();

				// After the dialog FilterIndex holds the user's chosen filter, so a file picked
				// under "All files" is treated as a config.
				if(1 == openFileDialog.FilterIndex)
				{
					initialDescriptor.frontendProcName = openFileDialog.FileName;
				}
				else
				{
					initialDescriptor.frontendConfigName = openFileDialog.FileName;
				}

				OpenModel(initialDescriptor);
			}
		}

		private void resourceView_Closed(object sender, System.EventArgs e)
		{
			// Nulling the field makes the next request build a new editor; the same applies to the
			// three handlers below.
			resourceView = null;
		}

		private void providersView_Closed(object sender, System.EventArgs e)
		{
			providersView = null;
		}

		private void menuesView_Closed(object sender, System.EventArgs e)
		{
			menuesView = null;
		}

		private void resourceValidator_Closed(object sender, System.EventArgs e)
		{
			resourceValidator = null;
		}

		private void dataModel_OnDataChanged(DataModel.ResourceChangedEventArgs args)
		{
			// E.g. "Interface Designer - <uri>*: <message>"; DoSave restores the plain title.
			this.Text = formName + nameSeparator + dataModel.ModelBaseUri + modifiedSign + ": " + args.message;
		}

		private void menuItem_run_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Saving first means the started program reads the current interface file.
				DoSave();

				// Nothing starts when the exe name is empty or the file is absent, such as an exe
				// name derived from a config that has no matching program.
				if(true == File.Exists(initialDescriptor.frontendProcName))
				{
					// Sets the current directory to the program's folder before starting it; this
					// also changes the designer's own current directory.
					System.IO.Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetFullPath(initialDescriptor.frontendProcName)));

                    System.Diagnostics.Process.Start(initialDescriptor.frontendProcName);
				}
			}
			catch(Exception ex)
            {
				// Failures in saving or starting are reported here instead of escaping the click
				// handler.
				MessageBox.Show(
					"Failed to run " + initialDescriptor.frontendProcName + "." + 
					Environment.NewLine +
					ex.Message, 
					"Error", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

        private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // Only Ctrl combinations matter; KeyPreview lets the form see keys before the focused
            // control.
            if(false == e.Control)
			{
					return;
			}

            switch(e.KeyCode)
            {
                case Keys.Z: //  undo
                {
                    this.commandProcessor.Undo();
                    // Marking the key handled keeps the focused control from also processing
                    // Ctrl+Z.
                    e.Handled = true;
                    break;
                }

                case Keys.Y: //  redo
                {
                    this.commandProcessor.Redo();
                    e.Handled = true;
                    break;
                }
            }


		}
    }
}
