/*
 * Hosts the image-line editor and its inline preview in the base pane's two panels. Settings pass
 * through an ImageLineSettingsController built over that same editor. The inline preview listens
 * to the editor through its ImageLineSettings link, so it redraws on each edit without help from
 * this pane. Each editor change is passed on to the pane's own Changed subscribers and switches
 * the preview button on or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Панель настроек графической строки: редактор, предпросмотр и окно предпросмотра (как
	/// <see cref="FeedLineSettingsPaneCtrl"/>).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ImageLineSettingsPaneCtrl : BaseSettingsPaneCtrl, ISettingsPane
	{
		private ImageLineSettingsController controller;
		private ImageLineSettingsCtrl ilsSettingsEditor;
		private ImageLineSettingsPreviewCtrl ilspSettingsPreview;
		private EventHandler changedHandler;

		public ImageLineSettingsPaneCtrl()
		{
			InitializeComponent();
			// The controller must be created after InitializeComponent, because ilsSettingsEditor
			// is null until then.
			controller = new ImageLineSettingsController(ilsSettingsEditor);
		}

		[Localizable(false), Browsable(false)]
		public void SaveSettingsTo(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			controller.SaveTo(settings.ImageLineSettings);
		}

		[Localizable(false), Browsable(false)]
		public void LoadSettingsFrom(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			controller.LoadFrom(settings.ImageLineSettings);
		}

		[Localizable(false), Browsable(false)]
		public bool Completed
		{
			get { return ilsSettingsEditor.Completed; }
		}

		[Localizable(false), Browsable(true)]
		public bool ReadOnly
		{
			get { return ilsSettingsEditor.ReadOnly; }
			set { ilsSettingsEditor.ReadOnly = value; }
		}

		public event EventHandler Changed
		{
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		private void InitializeComponent()
		{
			this.ilsSettingsEditor = new ImageLineSettingsCtrl();
			this.ilspSettingsPreview = new ImageLineSettingsPreviewCtrl();
			this.pnlPreview.SuspendLayout();
			this.pnlEditControls.SuspendLayout();
			this.SuspendLayout();
			this.pnlPreview.Controls.Add(this.ilspSettingsPreview);
			this.pnlEditControls.Controls.Add(this.ilsSettingsEditor);
			// 
			// ilsSettingsEditor
			// 
			this.ilsSettingsEditor.Dock = DockStyle.Fill;
			this.ilsSettingsEditor.Name = "ilsSettingsEditor";
			this.ilsSettingsEditor.Changed += new EventHandler(this.ilsSettingsEditor_Changed);
			// 
			// ilspSettingsPreview
			// 
			this.ilspSettingsPreview.BackColor = Color.White;
			this.ilspSettingsPreview.Dock = DockStyle.Fill;
			this.ilspSettingsPreview.ImageLineSettings = this.ilsSettingsEditor;
			this.ilspSettingsPreview.Name = "ilspSettingsPreview";
			// 
			// ImageLineSettingsPaneCtrl
			// 
			this.AutoPreview = false;
			this.Name = "ImageLineSettingsPaneCtrl";
			this.PreviewEnabled = true;
			this.Load += new EventHandler(this.ImageLineSettingsPaneCtrl_Load);
			this.ShowPreview += new EventHandler(this.ImageLineSettingsPaneCtrl_ShowPreview);
			this.pnlPreview.ResumeLayout(false);
			this.pnlEditControls.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void DoFireChanged()
		{
			if (changedHandler != null)
				changedHandler(null, EventArgs.Empty);
		}

		private void ImageLineSettingsPaneCtrl_Load(object sender, EventArgs e)
		{
			DoFireChanged();
		}

		private void ImageLineSettingsPaneCtrl_ShowPreview(object sender, EventArgs e)
		{
			// The window starts from the default configuration, so only the edited height differs.
			// If the input is incomplete, SaveTo writes nothing and the window shows the default
			// height.
			Settings settings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
			controller.SaveTo(settings.ImageLineSettings);
			using (ImageLineSettingsPreviewFrm frm = new ImageLineSettingsPreviewFrm(settings))
			{
				frm.ShowDialog(FindForm());
			}
		}

		private void ilsSettingsEditor_Changed(object sender, EventArgs e)
		{
			DoFireChanged();
			PreviewEnabled = ilsSettingsEditor.Completed;
		}
	}
}
