/*
 * Settings pane that hosts a barcode line editor and a live preview bound to it, and uses a
 * controller to copy the editor's base line height into and out of printer settings. Editor
 * changes are re-raised as the pane's Changed event and switch the preview button on or off.
 * ShowPreview opens a modal window built from default settings plus the editor's value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Панель настроек строки штрих-кода: редактор, предпросмотр и окно предпросмотра (как
	/// <see cref="FeedLineSettingsPaneCtrl"/>).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BarcodeLineSettingsPaneCtrl : BaseSettingsPaneCtrl, ISettingsPane
	{
		private BarcodeLineSettingsController controller;
		private BarcodeLineSettingsCtrl blsSettingsEditor;
		private BarcodeLineSettingsPreviewCtrl blspSettingsPreview;
		private EventHandler changedHandler;

		public BarcodeLineSettingsPaneCtrl()
		{
			InitializeComponent();
			// Built after InitializeComponent, because the editor it wraps is created there and
			// the controller rejects null.
			controller = new BarcodeLineSettingsController(blsSettingsEditor);
		}

		[Localizable(false), Browsable(false)]
		public void SaveSettingsTo(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			// The returned flag is dropped, so with an incomplete editor the settings stay
			// unchanged and the caller is not told.
			controller.SaveTo(settings.BarcodeLineSettings);
		}

		[Localizable(false), Browsable(false)]
		public void LoadSettingsFrom(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			controller.LoadFrom(settings.BarcodeLineSettings);
		}

		[Localizable(false), Browsable(false)]
		public bool Completed
		{
			get { return blsSettingsEditor.Completed; }
		}

		[Localizable(false), Browsable(true)]
		public bool ReadOnly
		{
			get { return blsSettingsEditor.ReadOnly; }
			set { blsSettingsEditor.ReadOnly = value; }
		}

		public event EventHandler Changed
		{
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		/// <summary>
		/// Binding the preview to the editor makes the preview subscribe to the editor's Changed
		/// event.
		/// </summary>
		private void InitializeComponent()
		{
			this.blsSettingsEditor = new BarcodeLineSettingsCtrl();
			this.blspSettingsPreview = new BarcodeLineSettingsPreviewCtrl();
			this.pnlPreview.SuspendLayout();
			this.pnlEditControls.SuspendLayout();
			this.SuspendLayout();
			this.pnlPreview.Controls.Add(this.blspSettingsPreview);
			this.pnlEditControls.Controls.Add(this.blsSettingsEditor);
			// 
			// blsSettingsEditor
			// 
			this.blsSettingsEditor.Dock = DockStyle.Fill;
			this.blsSettingsEditor.Name = "blsSettingsEditor";
			this.blsSettingsEditor.Changed += new EventHandler(this.blsSettingsEditor_Changed);
			// 
			// blspSettingsPreview
			// 
			this.blspSettingsPreview.BackColor = Color.White;
			this.blspSettingsPreview.Dock = DockStyle.Fill;
			this.blspSettingsPreview.BarcodeLineSettings = this.blsSettingsEditor;
			this.blspSettingsPreview.Name = "blspSettingsPreview";
			// 
			// BarcodeLineSettingsPaneCtrl
			// 
			this.AutoPreview = false;
			this.Name = "BarcodeLineSettingsPaneCtrl";
			this.PreviewEnabled = true;
			this.Load += new EventHandler(this.BarcodeLineSettingsPaneCtrl_Load);
			this.ShowPreview += new EventHandler(this.BarcodeLineSettingsPaneCtrl_ShowPreview);
			this.pnlPreview.ResumeLayout(false);
			this.pnlEditControls.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void DoFireChanged()
		{
			if (changedHandler != null)
				changedHandler(null, EventArgs.Empty);
		}

		private void BarcodeLineSettingsPaneCtrl_Load(object sender, EventArgs e)
		{
			// Fires Changed once on load so that listeners see the initial state.
			DoFireChanged();
		}

		private void BarcodeLineSettingsPaneCtrl_ShowPreview(object sender, EventArgs e)
		{
			// Starting from the default configuration means only the barcode line height comes
			// from the editor, and only when its input is complete.
			Settings settings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
			controller.SaveTo(settings.BarcodeLineSettings);
			using (BarcodeLineSettingsPreviewFrm frm = new BarcodeLineSettingsPreviewFrm(settings))
			{
				frm.ShowDialog(FindForm());
			}
		}

		private void blsSettingsEditor_Changed(object sender, EventArgs e)
		{
			DoFireChanged();
			PreviewEnabled = blsSettingsEditor.Completed;
		}
	}
}
