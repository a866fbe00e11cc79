/*
 * A WinForms user control for editing a font choice: a size typed as text, plus an optional custom
 * font name that is switched on by a checkbox and can be picked from a font dialog. Callers read
 * and write the choice through FontName and FontSize, check it through Completed, and listen for
 * Changed. The isLoading flag mutes Changed while the control is being built and while the setters
 * run. The Load event clears that flag and fires Changed once. Enabled states are always computed
 * in chbUseCustomFont_CheckedChanged, from ReadOnly and the checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator {

	[System.Runtime.InteropServices.ComVisible(false)]
	public class FontSettingsCtrl : System.Windows.Forms.UserControl, IFontSettings {
                /// <summary>
                /// While true, DoFireChanged raises nothing; it starts true in the constructor and
                /// only FontSettingsCtrl_Load sets it to false.
                /// </summary>
                private bool isLoading;
                private bool readOnly;
		private System.Windows.Forms.GroupBox gbFont;
		private System.Windows.Forms.Button btnCustomFontBrowse;
		private System.Windows.Forms.TextBox txtCustomFontName;
		private System.Windows.Forms.Label lblCustomFontName;
		private System.Windows.Forms.CheckBox chbUseCustomFont;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.TextBox txtFontSize;
		private System.Windows.Forms.Label lblFontSize;
		private System.EventHandler changedHandler;
		private System.ComponentModel.Container components = null;

                public FontSettingsCtrl() {
                        readOnly = false;
                        isLoading = true;
                        InitializeComponent();
                        UpdateReadOnly();
                        // Called directly to set the initial enabled states; Changed stays muted
                        // because isLoading is still true.
                        chbUseCustomFont_CheckedChanged(null, null);
                }

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

                [System.ComponentModel.Browsable(true)]
                [System.ComponentModel.Localizable(true)]
		public string Description
		{
                        get { return gbFont.Text; }
                        set { gbFont.Text = value; }
		}

                [System.ComponentModel.Browsable(false)]
                [System.ComponentModel.Localizable(false)]
                public string FontName
                {
                    get {
                        // With the checkbox off the getter returns an empty string, even if the
                        // text box still holds a name.
                        if( chbUseCustomFont.Checked )
                        {
                            return txtCustomFontName.Text;
                        }
                        return string.Empty;
                    }
                    set {
                        // The previous flag is saved and restored, so the CheckedChanged and
                        // TextChanged handlers stay silent; Changed then fires once at the end,
                        // and not at all if this runs before Load.
                        bool wasLoading = isLoading;
                        isLoading = true;
                        // An empty string unchecks the box, and any other value checks it; null is
                        // not equal to string.Empty, so it also checks the box.
                        chbUseCustomFont.Checked = string.Empty != value;
                        // Called explicitly because assigning the same Checked value raises no
                        // CheckedChanged, yet the enabled states must still be refreshed.
                        chbUseCustomFont_CheckedChanged(null, null);
                        if( chbUseCustomFont.Checked )
                        {
                            txtCustomFontName.Text = value;
                        }
                        isLoading = wasLoading;
                        DoFireChanged();
                    }
                }

                [System.ComponentModel.Browsable(false)]
                [System.ComponentModel.Localizable(false)]
                public float FontSize
                {
                    // float.Parse uses the current culture and throws on empty or non-numeric
                    // text, so check Completed before reading this.
                    get { return float.Parse(txtFontSize.Text); }
                    set {
                        bool wasLoading = isLoading;
                        isLoading = true;
                        txtFontSize.Text = value.ToString();
                        isLoading = wasLoading;
                        DoFireChanged();
                    }
                }

                public bool Completed
                {
                    // Valid only if the size parses and is above zero, and, when the custom font
                    // is on, a Font can be built from that name and size; for example, "0" and
                    // "abc" both give false.
                    get {
                        float size;
                        try
                        {
                            size = float.Parse(txtFontSize.Text);
                            if( size <= 0 ) return false;
                        }
                        catch( Exception )
                        {
                            return false;
                        }
                        if( chbUseCustomFont.Checked ) {
                            try
                            {
                                new Font(txtCustomFontName.Text, size);
                            }
                            catch( Exception )
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }

                [System.ComponentModel.Browsable(true)]
                [System.ComponentModel.Localizable(false)]
                public bool ReadOnly {
                    get { return readOnly; }
                    set {
                        readOnly = value;
                        UpdateReadOnly();
                    }
                }

		public event System.EventHandler Changed {
			// Synchronized accessors lock on the control instance while a handler is added or
			// removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				changedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				changedHandler -= value;
			}
		}

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FontSettingsCtrl));
			this.gbFont = new System.Windows.Forms.GroupBox();
			this.btnCustomFontBrowse = new System.Windows.Forms.Button();
			this.txtFontSize = new System.Windows.Forms.TextBox();
			this.lblFontSize = new System.Windows.Forms.Label();
			this.txtCustomFontName = new System.Windows.Forms.TextBox();
			this.lblCustomFontName = new System.Windows.Forms.Label();
			this.chbUseCustomFont = new System.Windows.Forms.CheckBox();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.gbFont.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbFont
			// 
			this.gbFont.AccessibleDescription = resources.GetString("gbFont.AccessibleDescription");
			this.gbFont.AccessibleName = resources.GetString("gbFont.AccessibleName");
			this.gbFont.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbFont.Anchor")));
			this.gbFont.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbFont.BackgroundImage")));
			this.gbFont.Controls.Add(this.btnCustomFontBrowse);
			this.gbFont.Controls.Add(this.txtFontSize);
			this.gbFont.Controls.Add(this.lblFontSize);
			this.gbFont.Controls.Add(this.txtCustomFontName);
			this.gbFont.Controls.Add(this.lblCustomFontName);
			this.gbFont.Controls.Add(this.chbUseCustomFont);
			this.gbFont.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbFont.Dock")));
			this.gbFont.Enabled = ((bool)(resources.GetObject("gbFont.Enabled")));
			this.gbFont.Font = ((System.Drawing.Font)(resources.GetObject("gbFont.Font")));
			this.gbFont.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbFont.ImeMode")));
			this.gbFont.Location = ((System.Drawing.Point)(resources.GetObject("gbFont.Location")));
			this.gbFont.Name = "gbFont";
			this.gbFont.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbFont.RightToLeft")));
			this.gbFont.Size = ((System.Drawing.Size)(resources.GetObject("gbFont.Size")));
			this.gbFont.TabIndex = ((int)(resources.GetObject("gbFont.TabIndex")));
			this.gbFont.TabStop = false;
			this.gbFont.Text = resources.GetString("gbFont.Text");
			this.gbFont.Visible = ((bool)(resources.GetObject("gbFont.Visible")));
			// 
			// btnCustomFontBrowse
			// 
			this.btnCustomFontBrowse.AccessibleDescription = resources.GetString("btnCustomFontBrowse.AccessibleDescription");
			this.btnCustomFontBrowse.AccessibleName = resources.GetString("btnCustomFontBrowse.AccessibleName");
			this.btnCustomFontBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCustomFontBrowse.Anchor")));
			this.btnCustomFontBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCustomFontBrowse.BackgroundImage")));
			this.btnCustomFontBrowse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCustomFontBrowse.Dock")));
			this.btnCustomFontBrowse.Enabled = ((bool)(resources.GetObject("btnCustomFontBrowse.Enabled")));
			this.btnCustomFontBrowse.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCustomFontBrowse.FlatStyle")));
			this.btnCustomFontBrowse.Font = ((System.Drawing.Font)(resources.GetObject("btnCustomFontBrowse.Font")));
			this.btnCustomFontBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnCustomFontBrowse.Image")));
			this.btnCustomFontBrowse.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCustomFontBrowse.ImageAlign")));
			this.btnCustomFontBrowse.ImageIndex = ((int)(resources.GetObject("btnCustomFontBrowse.ImageIndex")));
			this.btnCustomFontBrowse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCustomFontBrowse.ImeMode")));
			this.btnCustomFontBrowse.Location = ((System.Drawing.Point)(resources.GetObject("btnCustomFontBrowse.Location")));
			this.btnCustomFontBrowse.Name = "btnCustomFontBrowse";
			this.btnCustomFontBrowse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCustomFontBrowse.RightToLeft")));
			this.btnCustomFontBrowse.Size = ((System.Drawing.Size)(resources.GetObject("btnCustomFontBrowse.Size")));
			this.btnCustomFontBrowse.TabIndex = ((int)(resources.GetObject("btnCustomFontBrowse.TabIndex")));
			this.btnCustomFontBrowse.Text = resources.GetString("btnCustomFontBrowse.Text");
			this.btnCustomFontBrowse.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCustomFontBrowse.TextAlign")));
			this.btnCustomFontBrowse.Visible = ((bool)(resources.GetObject("btnCustomFontBrowse.Visible")));
			this.btnCustomFontBrowse.Click += new System.EventHandler(this.btnCustomFontBrowse_Click);
			// 
			// txtFontSize
			// 
			this.txtFontSize.AccessibleDescription = resources.GetString("txtFontSize.AccessibleDescription");
			this.txtFontSize.AccessibleName = resources.GetString("txtFontSize.AccessibleName");
			this.txtFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtFontSize.Anchor")));
			this.txtFontSize.AutoSize = ((bool)(resources.GetObject("txtFontSize.AutoSize")));
			this.txtFontSize.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtFontSize.BackgroundImage")));
			this.txtFontSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtFontSize.Dock")));
			this.txtFontSize.Enabled = ((bool)(resources.GetObject("txtFontSize.Enabled")));
			this.txtFontSize.Font = ((System.Drawing.Font)(resources.GetObject("txtFontSize.Font")));
			this.txtFontSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtFontSize.ImeMode")));
			this.txtFontSize.Location = ((System.Drawing.Point)(resources.GetObject("txtFontSize.Location")));
			this.txtFontSize.MaxLength = ((int)(resources.GetObject("txtFontSize.MaxLength")));
			this.txtFontSize.Multiline = ((bool)(resources.GetObject("txtFontSize.Multiline")));
			this.txtFontSize.Name = "txtFontSize";
			this.txtFontSize.PasswordChar = ((char)(resources.GetObject("txtFontSize.PasswordChar")));
			this.txtFontSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtFontSize.RightToLeft")));
			this.txtFontSize.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtFontSize.ScrollBars")));
			this.txtFontSize.Size = ((System.Drawing.Size)(resources.GetObject("txtFontSize.Size")));
			this.txtFontSize.TabIndex = ((int)(resources.GetObject("txtFontSize.TabIndex")));
			this.txtFontSize.Text = resources.GetString("txtFontSize.Text");
			this.txtFontSize.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtFontSize.TextAlign")));
			this.txtFontSize.Visible = ((bool)(resources.GetObject("txtFontSize.Visible")));
			this.txtFontSize.WordWrap = ((bool)(resources.GetObject("txtFontSize.WordWrap")));
			this.txtFontSize.TextChanged += new System.EventHandler(this.txtFontSize_TextChanged);
			// 
			// lblFontSize
			// 
			this.lblFontSize.AccessibleDescription = resources.GetString("lblFontSize.AccessibleDescription");
			this.lblFontSize.AccessibleName = resources.GetString("lblFontSize.AccessibleName");
			this.lblFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFontSize.Anchor")));
			this.lblFontSize.AutoSize = ((bool)(resources.GetObject("lblFontSize.AutoSize")));
			this.lblFontSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFontSize.Dock")));
			this.lblFontSize.Enabled = ((bool)(resources.GetObject("lblFontSize.Enabled")));
			this.lblFontSize.Font = ((System.Drawing.Font)(resources.GetObject("lblFontSize.Font")));
			this.lblFontSize.Image = ((System.Drawing.Image)(resources.GetObject("lblFontSize.Image")));
			this.lblFontSize.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFontSize.ImageAlign")));
			this.lblFontSize.ImageIndex = ((int)(resources.GetObject("lblFontSize.ImageIndex")));
			this.lblFontSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFontSize.ImeMode")));
			this.lblFontSize.Location = ((System.Drawing.Point)(resources.GetObject("lblFontSize.Location")));
			this.lblFontSize.Name = "lblFontSize";
			this.lblFontSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFontSize.RightToLeft")));
			this.lblFontSize.Size = ((System.Drawing.Size)(resources.GetObject("lblFontSize.Size")));
			this.lblFontSize.TabIndex = ((int)(resources.GetObject("lblFontSize.TabIndex")));
			this.lblFontSize.Text = resources.GetString("lblFontSize.Text");
			this.lblFontSize.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFontSize.TextAlign")));
			this.lblFontSize.Visible = ((bool)(resources.GetObject("lblFontSize.Visible")));
			// 
			// txtCustomFontName
			// 
			this.txtCustomFontName.AccessibleDescription = resources.GetString("txtCustomFontName.AccessibleDescription");
			this.txtCustomFontName.AccessibleName = resources.GetString("txtCustomFontName.AccessibleName");
			this.txtCustomFontName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtCustomFontName.Anchor")));
			this.txtCustomFontName.AutoSize = ((bool)(resources.GetObject("txtCustomFontName.AutoSize")));
			this.txtCustomFontName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtCustomFontName.BackgroundImage")));
			this.txtCustomFontName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtCustomFontName.Dock")));
			this.txtCustomFontName.Enabled = ((bool)(resources.GetObject("txtCustomFontName.Enabled")));
			this.txtCustomFontName.Font = ((System.Drawing.Font)(resources.GetObject("txtCustomFontName.Font")));
			this.txtCustomFontName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtCustomFontName.ImeMode")));
			this.txtCustomFontName.Location = ((System.Drawing.Point)(resources.GetObject("txtCustomFontName.Location")));
			this.txtCustomFontName.MaxLength = ((int)(resources.GetObject("txtCustomFontName.MaxLength")));
			this.txtCustomFontName.Multiline = ((bool)(resources.GetObject("txtCustomFontName.Multiline")));
			this.txtCustomFontName.Name = "txtCustomFontName";
			this.txtCustomFontName.PasswordChar = ((char)(resources.GetObject("txtCustomFontName.PasswordChar")));
			this.txtCustomFontName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtCustomFontName.RightToLeft")));
			this.txtCustomFontName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtCustomFontName.ScrollBars")));
			this.txtCustomFontName.Size = ((System.Drawing.Size)(resources.GetObject("txtCustomFontName.Size")));
			this.txtCustomFontName.TabIndex = ((int)(resources.GetObject("txtCustomFontName.TabIndex")));
			this.txtCustomFontName.Text = resources.GetString("txtCustomFontName.Text");
			this.txtCustomFontName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtCustomFontName.TextAlign")));
			this.txtCustomFontName.Visible = ((bool)(resources.GetObject("txtCustomFontName.Visible")));
			this.txtCustomFontName.WordWrap = ((bool)(resources.GetObject("txtCustomFontName.WordWrap")));
			this.txtCustomFontName.TextChanged += new System.EventHandler(this.txtCustomFontName_TextChanged);
			// 
			// lblCustomFontName
			// 
			this.lblCustomFontName.AccessibleDescription = resources.GetString("lblCustomFontName.AccessibleDescription");
			this.lblCustomFontName.AccessibleName = resources.GetString("lblCustomFontName.AccessibleName");
			this.lblCustomFontName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCustomFontName.Anchor")));
			this.lblCustomFontName.AutoSize = ((bool)(resources.GetObject("lblCustomFontName.AutoSize")));
			this.lblCustomFontName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCustomFontName.Dock")));
			this.lblCustomFontName.Enabled = ((bool)(resources.GetObject("lblCustomFontName.Enabled")));
			this.lblCustomFontName.Font = ((System.Drawing.Font)(resources.GetObject("lblCustomFontName.Font")));
			this.lblCustomFontName.Image = ((System.Drawing.Image)(resources.GetObject("lblCustomFontName.Image")));
			this.lblCustomFontName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCustomFontName.ImageAlign")));
			this.lblCustomFontName.ImageIndex = ((int)(resources.GetObject("lblCustomFontName.ImageIndex")));
			this.lblCustomFontName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCustomFontName.ImeMode")));
			this.lblCustomFontName.Location = ((System.Drawing.Point)(resources.GetObject("lblCustomFontName.Location")));
			this.lblCustomFontName.Name = "lblCustomFontName";
			this.lblCustomFontName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCustomFontName.RightToLeft")));
			this.lblCustomFontName.Size = ((System.Drawing.Size)(resources.GetObject("lblCustomFontName.Size")));
			this.lblCustomFontName.TabIndex = ((int)(resources.GetObject("lblCustomFontName.TabIndex")));
			this.lblCustomFontName.Text = resources.GetString("lblCustomFontName.Text");
			this.lblCustomFontName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCustomFontName.TextAlign")));
			this.lblCustomFontName.Visible = ((bool)(resources.GetObject("lblCustomFontName.Visible")));
			// 
			// chbUseCustomFont
			// 
			this.chbUseCustomFont.AccessibleDescription = resources.GetString("chbUseCustomFont.AccessibleDescription");
			this.chbUseCustomFont.AccessibleName = resources.GetString("chbUseCustomFont.AccessibleName");
			this.chbUseCustomFont.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chbUseCustomFont.Anchor")));
			this.chbUseCustomFont.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chbUseCustomFont.Appearance")));
			this.chbUseCustomFont.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbUseCustomFont.BackgroundImage")));
			this.chbUseCustomFont.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbUseCustomFont.CheckAlign")));
			this.chbUseCustomFont.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chbUseCustomFont.Dock")));
			this.chbUseCustomFont.Enabled = ((bool)(resources.GetObject("chbUseCustomFont.Enabled")));
			this.chbUseCustomFont.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chbUseCustomFont.FlatStyle")));
			this.chbUseCustomFont.Font = ((System.Drawing.Font)(resources.GetObject("chbUseCustomFont.Font")));
			this.chbUseCustomFont.Image = ((System.Drawing.Image)(resources.GetObject("chbUseCustomFont.Image")));
			this.chbUseCustomFont.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbUseCustomFont.ImageAlign")));
			this.chbUseCustomFont.ImageIndex = ((int)(resources.GetObject("chbUseCustomFont.ImageIndex")));
			this.chbUseCustomFont.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chbUseCustomFont.ImeMode")));
			this.chbUseCustomFont.Location = ((System.Drawing.Point)(resources.GetObject("chbUseCustomFont.Location")));
			this.chbUseCustomFont.Name = "chbUseCustomFont";
			this.chbUseCustomFont.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chbUseCustomFont.RightToLeft")));
			this.chbUseCustomFont.Size = ((System.Drawing.Size)(resources.GetObject("chbUseCustomFont.Size")));
			this.chbUseCustomFont.TabIndex = ((int)(resources.GetObject("chbUseCustomFont.TabIndex")));
			this.chbUseCustomFont.Text = resources.GetString("chbUseCustomFont.Text");
			this.chbUseCustomFont.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbUseCustomFont.TextAlign")));
			this.chbUseCustomFont.Visible = ((bool)(resources.GetObject("chbUseCustomFont.Visible")));
			this.chbUseCustomFont.CheckedChanged += new System.EventHandler(this.chbUseCustomFont_CheckedChanged);
			// 
			// FontSettingsCtrl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.gbFont);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "FontSettingsCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.FontSettingsCtrl_Load);
			this.gbFont.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void UpdateReadOnly()
		{
                    txtFontSize.ReadOnly = readOnly;
                    // In read-only mode the size box is read-only rather than disabled, while the
                    // checkbox is disabled.
                    chbUseCustomFont.Enabled = !readOnly;
                    chbUseCustomFont_CheckedChanged(null, null);
		}
		private void DoFireChanged()
		{
                    if( !isLoading && changedHandler != null )
                    {
                        changedHandler(this, EventArgs.Empty);
                    }
		}
		private void btnCustomFontBrowse_Click(object sender, System.EventArgs e)
		{
			// The dialog opens with the containing form as its owner, and only OK copies the
			// family name and size back into the text boxes.
			if( DialogResult.OK == fontDialog.ShowDialog(this.FindForm()) )
			{
				txtCustomFontName.Text = fontDialog.Font.FontFamily.Name;
				txtFontSize.Text = fontDialog.Font.Size.ToString();
                                DoFireChanged();
			}
		}
		private void chbUseCustomFont_CheckedChanged(object sender, System.EventArgs e)
		{
                        // Each custom-name control is enabled only when the control is not
                        // read-only and the checkbox is checked.
                        btnCustomFontBrowse.Enabled =
				(!readOnly)
				&& chbUseCustomFont.Checked;
			txtCustomFontName.Enabled =
				(!readOnly)
				&& chbUseCustomFont.Checked;
			lblCustomFontName.Enabled =
				(!readOnly)
				&& chbUseCustomFont.Checked;
                        DoFireChanged();
		}
		private void FontSettingsCtrl_Load(object sender, System.EventArgs e)
		{
                        // From here on, edits raise Changed, and this first call lets listeners
                        // see the initial values.
                        isLoading = false;
                        DoFireChanged();
		}

		private void txtCustomFontName_TextChanged(object sender, System.EventArgs e)
		{
                    DoFireChanged();
		}

		private void txtFontSize_TextChanged(object sender, System.EventArgs e)
		{
                    DoFireChanged();
		}

	}
}
