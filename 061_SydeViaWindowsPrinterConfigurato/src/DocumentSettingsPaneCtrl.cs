/*
 * Settings pane for document settings, made of an editor, a preview bound to it, and a controller
 * that moves values between the editor and printer settings. Editor changes are re-raised as
 * Changed and enable the preview button only when input is complete. ShowPreview shows the
 * editor's values over default settings in a modal window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Панель настроек документа: редактор, предпросмотр и окно предпросмотра (как
	/// <see cref="FeedLineSettingsPaneCtrl"/>).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DocumentSettingsPaneCtrl : BaseSettingsPaneCtrl, ISettingsPane
	{
		private DocumentSettingsController controller;
		private DocumentSettingsCtrl dsSettingsEditor;
		private DocumentSettingsPreviewCtrl dspSettingsPreview;
		private EventHandler changedHandler;

		public DocumentSettingsPaneCtrl()
		{
			InitializeComponent();
			// Needs dsSettingsEditor, which InitializeComponent creates, so this line must stay
			// after that call.
			controller = new DocumentSettingsController(dsSettingsEditor);
		}

		[Localizable(false), Browsable(false)]
		public void SaveSettingsTo(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			// The method returns nothing, so the caller can't tell from here whether the
			// controller wrote any values.
			controller.SaveTo(settings.DocumentSettings);
		}

		[Localizable(false), Browsable(false)]
		public void LoadSettingsFrom(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			controller.LoadFrom(settings.DocumentSettings);
		}

		[Localizable(false), Browsable(false)]
		public bool Completed
		{
			get { return dsSettingsEditor.Completed; }
		}

		[Localizable(false), Browsable(true)]
		public bool ReadOnly
		{
			get { return dsSettingsEditor.ReadOnly; }
			set { dsSettingsEditor.ReadOnly = value; }
		}

		public event EventHandler Changed
		{
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		private void InitializeComponent()
		{
			this.dsSettingsEditor = new DocumentSettingsCtrl();
			this.dspSettingsPreview = new DocumentSettingsPreviewCtrl();
			this.pnlPreview.SuspendLayout();
			this.pnlEditControls.SuspendLayout();
			this.SuspendLayout();
			this.pnlPreview.Controls.Add(this.dspSettingsPreview);
			this.pnlEditControls.Controls.Add(this.dsSettingsEditor);
			// 
			// dsSettingsEditor
			// 
			this.dsSettingsEditor.Dock = DockStyle.Fill;
			this.dsSettingsEditor.Name = "dsSettingsEditor";
			this.dsSettingsEditor.Changed += new EventHandler(this.dsSettingsEditor_Changed);
			// 
			// dspSettingsPreview
			// 
			this.dspSettingsPreview.BackColor = Color.White;
			this.dspSettingsPreview.Dock = DockStyle.Fill;
			this.dspSettingsPreview.DocumentSettings = this.dsSettingsEditor;
			this.dspSettingsPreview.Name = "dspSettingsPreview";
			// 
			// DocumentSettingsPaneCtrl
			// 
			this.AutoPreview = false;
			this.Name = "DocumentSettingsPaneCtrl";
			this.PreviewEnabled = true;
			this.Load += new EventHandler(this.DocumentSettingsPaneCtrl_Load);
			this.ShowPreview += new EventHandler(this.DocumentSettingsPaneCtrl_ShowPreview);
			this.pnlPreview.ResumeLayout(false);
			this.pnlEditControls.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void DoFireChanged()
		{
			// Handlers receive null as the sender and empty event arguments.
			if (changedHandler != null)
				changedHandler(null, EventArgs.Empty);
		}

		private void DocumentSettingsPaneCtrl_Load(object sender, EventArgs e)
		{
			// Raising Changed on load lets the host read Completed for the initial values.
			DoFireChanged();
		}

		private void DocumentSettingsPaneCtrl_ShowPreview(object sender, EventArgs e)
		{
			// A fresh Settings object from the default configuration keeps the preview from
			// altering the settings being edited.
			Settings settings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
			controller.SaveTo(settings.DocumentSettings);
			using (DocumentSettingsPreviewFrm frm = new DocumentSettingsPreviewFrm(settings))
			{
				frm.ShowDialog(FindForm());
			}
		}

		private void dsSettingsEditor_Changed(object sender, EventArgs e)
		{
			DoFireChanged();
			PreviewEnabled = dsSettingsEditor.Completed;
		}
	}
}
