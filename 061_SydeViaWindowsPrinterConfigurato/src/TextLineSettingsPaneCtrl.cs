/*
 * Hosts a text-line settings editor and a preview control bound to it, with a controller wrapping
 * the editor that copies values to and from the TextLineSettings part of a Settings object. Each
 * editor change re-raises the pane's Changed event and sets PreviewEnabled to the editor's
 * Completed state, and loading the pane raises Changed once. ShowPreview builds a separate
 * Settings object, writes the editor's current values into it and shows them in a modal preview
 * form.
 */
namespace SydeVia.WindowsPrinter.Configurator
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class TextLineSettingsPaneCtrl : BaseSettingsPaneCtrl, ISettingsPane
    {
        private TextLineSettingsController controller;

        private IContainer components = null;
        private TextLineSettingsCtrl tlsSettingsEditor;
        private System.EventHandler changedHandler;
        private TextLineSettingsPreviewCtrl tlspSettingsPreview;

        public TextLineSettingsPaneCtrl()
        {
            this.InitializeComponent();

            // The controller must be built after InitializeComponent, because that call is what
            // creates tlsSettingsEditor; reversing the order would hand it null.
            controller = new TextLineSettingsController(tlsSettingsEditor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ISettings methods implementation

        [Browsable(false)]
        [System.ComponentModel.Localizable(false)]
        public void SaveSettingsTo(Settings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            // Only the TextLineSettings part of the given settings is written; other parts are
            // left as they are.
            controller.SaveTo(settings.TextLineSettings);
        }

        [Browsable(false)]
        [System.ComponentModel.Localizable(false)]
        public void LoadSettingsFrom(Settings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            
            controller.LoadFrom(settings.TextLineSettings);
        }

        /// <summary>
        ///  ¬се заполнено коректно
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.Localizable(false)]
        public bool Completed
        {
            get
            {
                return tlsSettingsEditor.Completed;
            }
        }

        [Browsable(true)]
        [System.ComponentModel.Localizable(false)]
        public bool ReadOnly
        {
            get
            {
                return tlsSettingsEditor.ReadOnly;
            }

            set
            {
                tlsSettingsEditor.ReadOnly = value;
            }
        }

        /// <summary>
        ///  “екстовый шаблон изменилс€: надо перерисовать preview
        /// </summary>
        public event EventHandler Changed
        {
            // Synchronized locks the instance, so concurrent add and remove calls cannot lose a
            // subscriber.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                changedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                changedHandler -= value;
            }
        }

        #endregion

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextLineSettingsPaneCtrl));
            this.tlsSettingsEditor = new SydeVia.WindowsPrinter.Configurator.TextLineSettingsCtrl();
            this.tlspSettingsPreview = new SydeVia.WindowsPrinter.Configurator.TextLineSettingsPreviewCtrl();
            this.pnlPreview.SuspendLayout();
            this.pnlEditControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPreview
            // 
            this.pnlPreview.Controls.Add(this.tlspSettingsPreview);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = ((System.Drawing.Size)(resources.GetObject("pnlPreview.Size")));
            // 
            // pnlEditControls
            // 
            this.pnlEditControls.Controls.Add(this.tlsSettingsEditor);
            this.pnlEditControls.Name = "pnlEditControls";
            this.pnlEditControls.Size = ((System.Drawing.Size)(resources.GetObject("pnlEditControls.Size")));
            // 
            // pnlPreviewControls
            // 
            this.pnlPreviewControls.Location = ((System.Drawing.Point)(resources.GetObject("pnlPreviewControls.Location")));
            this.pnlPreviewControls.Name = "pnlPreviewControls";
            this.pnlPreviewControls.Size = ((System.Drawing.Size)(resources.GetObject("pnlPreviewControls.Size")));
            // 
            // tlsSettingsEditor
            // 
            this.tlsSettingsEditor.AccessibleDescription = resources.GetString("tlsSettingsEditor.AccessibleDescription");
            this.tlsSettingsEditor.AccessibleName = resources.GetString("tlsSettingsEditor.AccessibleName");
            this.tlsSettingsEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tlsSettingsEditor.Anchor")));
            this.tlsSettingsEditor.AutoScroll = ((bool)(resources.GetObject("tlsSettingsEditor.AutoScroll")));
            this.tlsSettingsEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tlsSettingsEditor.AutoScrollMargin")));
            this.tlsSettingsEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tlsSettingsEditor.AutoScrollMinSize")));
            this.tlsSettingsEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tlsSettingsEditor.BackgroundImage")));
            this.tlsSettingsEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tlsSettingsEditor.Dock")));
            this.tlsSettingsEditor.Enabled = ((bool)(resources.GetObject("tlsSettingsEditor.Enabled")));
            this.tlsSettingsEditor.Font = ((System.Drawing.Font)(resources.GetObject("tlsSettingsEditor.Font")));
            this.tlsSettingsEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tlsSettingsEditor.ImeMode")));
            this.tlsSettingsEditor.Location = ((System.Drawing.Point)(resources.GetObject("tlsSettingsEditor.Location")));
            this.tlsSettingsEditor.Name = "tlsSettingsEditor";
            this.tlsSettingsEditor.ReadOnly = false;
            this.tlsSettingsEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tlsSettingsEditor.RightToLeft")));
            this.tlsSettingsEditor.Size = ((System.Drawing.Size)(resources.GetObject("tlsSettingsEditor.Size")));
            this.tlsSettingsEditor.TabIndex = ((int)(resources.GetObject("tlsSettingsEditor.TabIndex")));
            this.tlsSettingsEditor.Visible = ((bool)(resources.GetObject("tlsSettingsEditor.Visible")));
            this.tlsSettingsEditor.Changed += new System.EventHandler(this.tlsSettingsEditor_Changed_1);
            // 
            // tlspSettingsPreview
            // 
            this.tlspSettingsPreview.AccessibleDescription = resources.GetString("tlspSettingsPreview.AccessibleDescription");
            this.tlspSettingsPreview.AccessibleName = resources.GetString("tlspSettingsPreview.AccessibleName");
            this.tlspSettingsPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tlspSettingsPreview.Anchor")));
            this.tlspSettingsPreview.AutoScroll = ((bool)(resources.GetObject("tlspSettingsPreview.AutoScroll")));
            this.tlspSettingsPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tlspSettingsPreview.AutoScrollMargin")));
            this.tlspSettingsPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tlspSettingsPreview.AutoScrollMinSize")));
            this.tlspSettingsPreview.BackColor = System.Drawing.Color.White;
            this.tlspSettingsPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tlspSettingsPreview.BackgroundImage")));
            this.tlspSettingsPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tlspSettingsPreview.Dock")));
            this.tlspSettingsPreview.Enabled = ((bool)(resources.GetObject("tlspSettingsPreview.Enabled")));
            this.tlspSettingsPreview.Font = ((System.Drawing.Font)(resources.GetObject("tlspSettingsPreview.Font")));
            this.tlspSettingsPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tlspSettingsPreview.ImeMode")));
            this.tlspSettingsPreview.Location = ((System.Drawing.Point)(resources.GetObject("tlspSettingsPreview.Location")));
            this.tlspSettingsPreview.Name = "tlspSettingsPreview";
            this.tlspSettingsPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tlspSettingsPreview.RightToLeft")));
            this.tlspSettingsPreview.Size = ((System.Drawing.Size)(resources.GetObject("tlspSettingsPreview.Size")));
            this.tlspSettingsPreview.TabIndex = ((int)(resources.GetObject("tlspSettingsPreview.TabIndex")));
            this.tlspSettingsPreview.TextLineSettings = this.tlsSettingsEditor;
            this.tlspSettingsPreview.Visible = ((bool)(resources.GetObject("tlspSettingsPreview.Visible")));
            // 
            // TextLineSettingsPaneCtrl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoPreview = false;
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TextLineSettingsPaneCtrl";
            this.PreviewEnabled = true;
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.TextLineSettingsPaneCtrl_Load);
            this.ShowPreview += new System.EventHandler(this.TextLineSettingsPaneCtrl_ShowPreview);
            this.pnlPreview.ResumeLayout(false);
            this.pnlEditControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        //
        // аллил делегата событи€
        //
        private void DoFireChanged()
        {
            if (changedHandler != null)
            {
                // Subscribers receive null as the sender, not this pane, so they cannot identify
                // the source from it.
                changedHandler(null, EventArgs.Empty);
            }
        }

        private void TextLineSettingsPaneCtrl_Load(object sender, System.EventArgs e)
        {
            // Raised once on Load so that subscribers can draw from the initial values before any
            // edit happens.
            DoFireChanged();
        }

        /// <summary>
        ///  ѕредпросмотр
        /// </summary>
        private void TextLineSettingsPaneCtrl_ShowPreview(object sender, System.EventArgs e)
        {
            // A fresh Settings built from the default configuration keeps the preview from writing
            // unsaved edits into the settings passed to SaveSettingsTo or LoadSettingsFrom.
            Settings currentSettings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));

            controller.SaveTo(currentSettings.TextLineSettings);

            using (TextLineSettingsPreviewFrm frm = new TextLineSettingsPreviewFrm(currentSettings))
            {
                // The using block disposes the modal form after ShowDialog returns.
                frm.ShowDialog(FindForm());
            }
        }

        private void tlsSettingsEditor_Changed_1(object sender, System.EventArgs e)
        {
            DoFireChanged();

            // Preview is allowed only while the editor reports complete input.
            PreviewEnabled = tlsSettingsEditor.Completed;
        }
    }
}
