/*
 * A settings pane for feed-line settings. A FeedLineSettingsCtrl editor, and a preview control
 * bound to it, sit in panels of the base pane, while a FeedLineSettingsController moves values
 * between the editor and the FeedLineSettings part of a Settings object. Each editor change is
 * raised again as the pane's own Changed event and sets PreviewEnabled from the editor's Completed
 * flag. Showing a preview copies the current edits into a fresh default Settings and opens it in a
 * modal form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public class FeedLineSettingsPaneCtrl : BaseSettingsPaneCtrl, ISettingsPane
    {
        #region Fields
        private FeedLineSettingsController controller;
        private FeedLineSettingsCtrl flsSettingsEditor;
        private FeedLineSettingsPreviewCtrl flspSettingsPreview;
        private EventHandler FChanged;
        #endregion
        #region Constructor & destructor
        public FeedLineSettingsPaneCtrl()
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates flsSettingsEditor; in the
            // other order the controller would be handed null.
            controller = new FeedLineSettingsController(flsSettingsEditor);      
        }
        #endregion
        #region Methods
        #region ISettingsPane Members
        [LocalizableAttribute(false), BrowsableAttribute(false)]
        public void SaveSettingsTo(Settings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            // The controller writes the editor's current values into the feed-line section of the
            // given settings.
            controller.SaveTo(settings.FeedLineSettings);
        }

        [LocalizableAttribute(false), BrowsableAttribute(false)]
        public void LoadSettingsFrom(Settings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            controller.LoadFrom(settings.FeedLineSettings);
        }
        #endregion
        #endregion
        #region Events
        #region Methods
        void FeedLineSettingsPaneCtrl_Load(object sender, System.EventArgs e)
        {
            // Raises Changed once when the pane loads, before any edit, so subscribers can read
            // the starting Completed state.
            DoFireChanged();
        }

        void FeedLineSettingsPaneCtrl_ShowPreview(object sender, System.EventArgs e)
        {
            // Builds a separate Settings from the default configuration and overwrites only its
            // feed-line part with the editor's values, so the preview shows unsaved edits.
            Settings settings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
            controller.SaveTo(settings.FeedLineSettings);
            using (FeedLineSettingsPreviewFrm frm = new FeedLineSettingsPreviewFrm(settings))
            {
                // The dialog is modal and owned by the form that hosts this pane, and the using
                // block disposes it once it closes.
                frm.ShowDialog(this.FindForm());
            }
        }
        #endregion
        #region ISettingsPane Members
        [LocalizableAttribute(false), BrowsableAttribute(false)]
        public bool Completed
        {
            get { return flsSettingsEditor.Completed; }
        }

        [LocalizableAttribute(false), BrowsableAttribute(true)]
        public bool ReadOnly
        {
            get { return flsSettingsEditor.ReadOnly; }
            set { flsSettingsEditor.ReadOnly = value; }
        }

        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { FChanged = ((EventHandler)Delegate.Combine(FChanged, value)); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { FChanged = ((EventHandler)Delegate.Remove(FChanged, value)); }
        }
        #endregion
        #region Methods
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedLineSettingsPaneCtrl));
            this.flsSettingsEditor = new SydeVia.WindowsPrinter.Configurator.FeedLineSettingsCtrl();
            this.flspSettingsPreview = new SydeVia.WindowsPrinter.Configurator.FeedLineSettingsPreviewCtrl();
            this.pnlPreview.SuspendLayout();
            this.pnlEditControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPreview
            // 
            this.pnlPreview.Controls.Add(this.flspSettingsPreview);
            resources.ApplyResources(this.pnlPreview, "pnlPreview");
            this.pnlPreview.Name = "pnlPreview";
            // 
            // pnlEditControls
            // 
            this.pnlEditControls.Controls.Add(this.flsSettingsEditor);
            resources.ApplyResources(this.pnlEditControls, "pnlEditControls");
            this.pnlEditControls.Name = "pnlEditControls";
            // 
            // pnlPreviewControls
            // 
            resources.ApplyResources(this.pnlPreviewControls, "pnlPreviewControls");
            this.pnlPreviewControls.Name = "pnlPreviewControls";
            // 
            // flsSettingsEditor
            // 
            resources.ApplyResources(this.flsSettingsEditor, "flsSettingsEditor");
            this.flsSettingsEditor.Name = "flsSettingsEditor";
            this.flsSettingsEditor.Changed += new System.EventHandler(this.flsSettingsEditor_Changed);
            // 
            // flspSettingsPreview
            // 
            this.flspSettingsPreview.BackColor = System.Drawing.Color.White;
            this.flspSettingsPreview.FeedLineSettings = this.flsSettingsEditor;
            resources.ApplyResources(this.flspSettingsPreview, "flspSettingsPreview");
            this.flspSettingsPreview.Name = "flspSettingsPreview";
            // 
            // FeedLineSettingsPaneCtrl
            // 
            this.AutoPreview = false;
            resources.ApplyResources(this, "$this");
            this.Name = "FeedLineSettingsPaneCtrl";
            this.PreviewEnabled = true;
            this.Load += new System.EventHandler(this.FeedLineSettingsPaneCtrl_Load);
            this.ShowPreview += new System.EventHandler(this.FeedLineSettingsPaneCtrl_ShowPreview);
            this.pnlPreview.ResumeLayout(false);
            this.pnlEditControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region Disposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Components
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Events
        #region Methods
        private void DoFireChanged()
        {
            if (FChanged != null)
                FChanged(null, EventArgs.Empty);
        }
        void flsSettingsEditor_Changed(object sender, System.EventArgs e)
        {
            DoFireChanged();
            // The preview stays enabled only while the editor reports that its input is complete.
            PreviewEnabled = flsSettingsEditor.Completed;
        }
        #endregion
        #endregion
    }
}
