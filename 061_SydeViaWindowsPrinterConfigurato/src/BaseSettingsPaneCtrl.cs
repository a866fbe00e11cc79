/*
 * A WinForms user control that stacks an edit area over a preview area, with a splitter between
 * them and a strip holding a preview button and an auto-preview checkbox. Three visibility flags
 * are kept in fields and pushed onto the child controls whenever one changes. Toggling the
 * checkbox shows or hides the preview area and splitter and re-sizes the edit area. Clicking the
 * button raises ShowPreview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
	[ComVisible(false)]
	public class BaseSettingsPaneCtrl : System.Windows.Forms.UserControl, IBaseSettingsPane
	{
		/// <summary>
		/// Requested visibility for the preview strip, the checkbox and the button; these take
		/// effect only through UpdateVisiblePreviewControls.
		/// </summary>
		private bool visiblePreviewControls;
		private bool visibleAutoPreview;
		private bool visiblePreview;

		private System.Windows.Forms.CheckBox chbAutoPreview;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Panel pnlEdit;
		private System.Windows.Forms.Splitter splitter;
		protected System.Windows.Forms.Panel pnlPreview;
		protected System.Windows.Forms.Panel pnlEditControls;
		private BorderLineCtrl borderLine;
		protected System.Windows.Forms.Panel pnlPreviewControls;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BaseSettingsPaneCtrl ()
		{
			visiblePreviewControls = true;
			visibleAutoPreview = true;
			visiblePreview = true;
			InitializeComponent ();
			UpdateVisiblePreviewControls ();
			// The handler ignores its arguments, so it is called directly with nulls to lay out
			// the panels for the checkbox's initial checked state.
			chbAutoPreview_CheckedChanged (null, null);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		[Browsable (true), Localizable (false)]
		public bool AutoPreview
		{
			get
			{
				return chbAutoPreview.Checked;
			}
			set
			{
				// Changing Checked raises CheckedChanged, which re-lays out the panes; setting the
				// current value again does nothing.
				chbAutoPreview.Checked = value;
			}
		}

		[Browsable (true), Localizable (false)]
		public bool PreviewEnabled 
		{
			get
			{
				return btnPreview.Enabled;
			}
			set
			{
				btnPreview.Enabled = value;
			}
		}

		[Browsable (true), Localizable (false)]
		public bool VisibleAutoPreview
		{
			get
			{
				return visibleAutoPreview;
			}
			set
			{
				visibleAutoPreview = value;
				UpdateVisiblePreviewControls ();
			}
		}

		[Browsable (true), Localizable (false)]
		public bool VisiblePreview
		{
			get
			{
				return visiblePreview;
			}
			set
			{
				visiblePreview = value;
				UpdateVisiblePreviewControls ();
			}
		}

		[Browsable (true), Localizable (false)]
		public bool VisiblePreviewControls
		{
			get
			{
				return visiblePreviewControls;
			}
			set
			{
				visiblePreviewControls = value;
				UpdateVisiblePreviewControls ();
			}
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseSettingsPaneCtrl));
			this.pnlEdit = new System.Windows.Forms.Panel();
			this.pnlEditControls = new System.Windows.Forms.Panel();
			this.pnlPreviewControls = new System.Windows.Forms.Panel();
			this.btnPreview = new System.Windows.Forms.Button();
			this.chbAutoPreview = new System.Windows.Forms.CheckBox();
			this.borderLine = new BorderLineCtrl();
			this.splitter = new System.Windows.Forms.Splitter();
			this.pnlPreview = new System.Windows.Forms.Panel();
			this.pnlEdit.SuspendLayout();
			this.pnlPreviewControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlEdit
			// 
			this.pnlEdit.AccessibleDescription = resources.GetString("pnlEdit.AccessibleDescription");
			this.pnlEdit.AccessibleName = resources.GetString("pnlEdit.AccessibleName");
			this.pnlEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlEdit.Anchor")));
			this.pnlEdit.AutoScroll = ((bool)(resources.GetObject("pnlEdit.AutoScroll")));
			this.pnlEdit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlEdit.AutoScrollMargin")));
			this.pnlEdit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlEdit.AutoScrollMinSize")));
			this.pnlEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlEdit.BackgroundImage")));
			this.pnlEdit.Controls.Add(this.pnlEditControls);
			this.pnlEdit.Controls.Add(this.pnlPreviewControls);
			this.pnlEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlEdit.Dock")));
			this.pnlEdit.Enabled = ((bool)(resources.GetObject("pnlEdit.Enabled")));
			this.pnlEdit.Font = ((System.Drawing.Font)(resources.GetObject("pnlEdit.Font")));
			this.pnlEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlEdit.ImeMode")));
			this.pnlEdit.Location = ((System.Drawing.Point)(resources.GetObject("pnlEdit.Location")));
			this.pnlEdit.Name = "pnlEdit";
			this.pnlEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlEdit.RightToLeft")));
			this.pnlEdit.Size = ((System.Drawing.Size)(resources.GetObject("pnlEdit.Size")));
			this.pnlEdit.TabIndex = ((int)(resources.GetObject("pnlEdit.TabIndex")));
			this.pnlEdit.Text = resources.GetString("pnlEdit.Text");
			this.pnlEdit.Visible = ((bool)(resources.GetObject("pnlEdit.Visible")));
			// 
			// pnlEditControls
			// 
			this.pnlEditControls.AccessibleDescription = resources.GetString("pnlEditControls.AccessibleDescription");
			this.pnlEditControls.AccessibleName = resources.GetString("pnlEditControls.AccessibleName");
			this.pnlEditControls.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlEditControls.Anchor")));
			this.pnlEditControls.AutoScroll = ((bool)(resources.GetObject("pnlEditControls.AutoScroll")));
			this.pnlEditControls.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlEditControls.AutoScrollMargin")));
			this.pnlEditControls.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlEditControls.AutoScrollMinSize")));
			this.pnlEditControls.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlEditControls.BackgroundImage")));
			this.pnlEditControls.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlEditControls.Dock")));
			this.pnlEditControls.Enabled = ((bool)(resources.GetObject("pnlEditControls.Enabled")));
			this.pnlEditControls.Font = ((System.Drawing.Font)(resources.GetObject("pnlEditControls.Font")));
			this.pnlEditControls.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlEditControls.ImeMode")));
			this.pnlEditControls.Location = ((System.Drawing.Point)(resources.GetObject("pnlEditControls.Location")));
			this.pnlEditControls.Name = "pnlEditControls";
			this.pnlEditControls.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlEditControls.RightToLeft")));
			this.pnlEditControls.Size = ((System.Drawing.Size)(resources.GetObject("pnlEditControls.Size")));
			this.pnlEditControls.TabIndex = ((int)(resources.GetObject("pnlEditControls.TabIndex")));
			this.pnlEditControls.Text = resources.GetString("pnlEditControls.Text");
			this.pnlEditControls.Visible = ((bool)(resources.GetObject("pnlEditControls.Visible")));
			// 
			// pnlPreviewControls
			// 
			this.pnlPreviewControls.AccessibleDescription = resources.GetString("pnlPreviewControls.AccessibleDescription");
			this.pnlPreviewControls.AccessibleName = resources.GetString("pnlPreviewControls.AccessibleName");
			this.pnlPreviewControls.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlPreviewControls.Anchor")));
			this.pnlPreviewControls.AutoScroll = ((bool)(resources.GetObject("pnlPreviewControls.AutoScroll")));
			this.pnlPreviewControls.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlPreviewControls.AutoScrollMargin")));
			this.pnlPreviewControls.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlPreviewControls.AutoScrollMinSize")));
			this.pnlPreviewControls.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlPreviewControls.BackgroundImage")));
			this.pnlPreviewControls.Controls.Add(this.btnPreview);
			this.pnlPreviewControls.Controls.Add(this.chbAutoPreview);
			this.pnlPreviewControls.Controls.Add(this.borderLine);
			this.pnlPreviewControls.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlPreviewControls.Dock")));
			this.pnlPreviewControls.Enabled = ((bool)(resources.GetObject("pnlPreviewControls.Enabled")));
			this.pnlPreviewControls.Font = ((System.Drawing.Font)(resources.GetObject("pnlPreviewControls.Font")));
			this.pnlPreviewControls.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlPreviewControls.ImeMode")));
			this.pnlPreviewControls.Location = ((System.Drawing.Point)(resources.GetObject("pnlPreviewControls.Location")));
			this.pnlPreviewControls.Name = "pnlPreviewControls";
			this.pnlPreviewControls.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlPreviewControls.RightToLeft")));
			this.pnlPreviewControls.Size = ((System.Drawing.Size)(resources.GetObject("pnlPreviewControls.Size")));
			this.pnlPreviewControls.TabIndex = ((int)(resources.GetObject("pnlPreviewControls.TabIndex")));
			this.pnlPreviewControls.Text = resources.GetString("pnlPreviewControls.Text");
			this.pnlPreviewControls.Visible = ((bool)(resources.GetObject("pnlPreviewControls.Visible")));
			// 
			// btnPreview
			// 
			this.btnPreview.AccessibleDescription = resources.GetString("btnPreview.AccessibleDescription");
			this.btnPreview.AccessibleName = resources.GetString("btnPreview.AccessibleName");
			this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnPreview.Anchor")));
			this.btnPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPreview.BackgroundImage")));
			this.btnPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnPreview.Dock")));
			this.btnPreview.Enabled = ((bool)(resources.GetObject("btnPreview.Enabled")));
			this.btnPreview.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnPreview.FlatStyle")));
			this.btnPreview.Font = ((System.Drawing.Font)(resources.GetObject("btnPreview.Font")));
			this.btnPreview.Image = ((System.Drawing.Image)(resources.GetObject("btnPreview.Image")));
			this.btnPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnPreview.ImageAlign")));
			this.btnPreview.ImageIndex = ((int)(resources.GetObject("btnPreview.ImageIndex")));
			this.btnPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnPreview.ImeMode")));
			this.btnPreview.Location = ((System.Drawing.Point)(resources.GetObject("btnPreview.Location")));
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnPreview.RightToLeft")));
			this.btnPreview.Size = ((System.Drawing.Size)(resources.GetObject("btnPreview.Size")));
			this.btnPreview.TabIndex = ((int)(resources.GetObject("btnPreview.TabIndex")));
			this.btnPreview.Text = resources.GetString("btnPreview.Text");
			this.btnPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnPreview.TextAlign")));
			this.btnPreview.Visible = ((bool)(resources.GetObject("btnPreview.Visible")));
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// chbAutoPreview
			// 
			this.chbAutoPreview.AccessibleDescription = resources.GetString("chbAutoPreview.AccessibleDescription");
			this.chbAutoPreview.AccessibleName = resources.GetString("chbAutoPreview.AccessibleName");
			this.chbAutoPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chbAutoPreview.Anchor")));
			this.chbAutoPreview.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chbAutoPreview.Appearance")));
			this.chbAutoPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chbAutoPreview.BackgroundImage")));
			this.chbAutoPreview.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbAutoPreview.CheckAlign")));
			this.chbAutoPreview.Checked = true;
			this.chbAutoPreview.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbAutoPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chbAutoPreview.Dock")));
			this.chbAutoPreview.Enabled = ((bool)(resources.GetObject("chbAutoPreview.Enabled")));
			this.chbAutoPreview.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chbAutoPreview.FlatStyle")));
			this.chbAutoPreview.Font = ((System.Drawing.Font)(resources.GetObject("chbAutoPreview.Font")));
			this.chbAutoPreview.Image = ((System.Drawing.Image)(resources.GetObject("chbAutoPreview.Image")));
			this.chbAutoPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbAutoPreview.ImageAlign")));
			this.chbAutoPreview.ImageIndex = ((int)(resources.GetObject("chbAutoPreview.ImageIndex")));
			this.chbAutoPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chbAutoPreview.ImeMode")));
			this.chbAutoPreview.Location = ((System.Drawing.Point)(resources.GetObject("chbAutoPreview.Location")));
			this.chbAutoPreview.Name = "chbAutoPreview";
			this.chbAutoPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chbAutoPreview.RightToLeft")));
			this.chbAutoPreview.Size = ((System.Drawing.Size)(resources.GetObject("chbAutoPreview.Size")));
			this.chbAutoPreview.TabIndex = ((int)(resources.GetObject("chbAutoPreview.TabIndex")));
			this.chbAutoPreview.Text = resources.GetString("chbAutoPreview.Text");
			this.chbAutoPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chbAutoPreview.TextAlign")));
			this.chbAutoPreview.Visible = ((bool)(resources.GetObject("chbAutoPreview.Visible")));
			this.chbAutoPreview.CheckedChanged += new System.EventHandler(this.chbAutoPreview_CheckedChanged);
			// 
			// borderLine
			// 
			this.borderLine.AccessibleDescription = resources.GetString("borderLine.AccessibleDescription");
			this.borderLine.AccessibleName = resources.GetString("borderLine.AccessibleName");
			this.borderLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("borderLine.Anchor")));
			this.borderLine.AutoScroll = ((bool)(resources.GetObject("borderLine.AutoScroll")));
			this.borderLine.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("borderLine.AutoScrollMargin")));
			this.borderLine.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("borderLine.AutoScrollMinSize")));
			this.borderLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("borderLine.BackgroundImage")));
			this.borderLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("borderLine.Dock")));
			this.borderLine.Enabled = ((bool)(resources.GetObject("borderLine.Enabled")));
			this.borderLine.Font = ((System.Drawing.Font)(resources.GetObject("borderLine.Font")));
			this.borderLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("borderLine.ImeMode")));
			this.borderLine.Location = ((System.Drawing.Point)(resources.GetObject("borderLine.Location")));
			this.borderLine.Name = "borderLine";
			this.borderLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("borderLine.RightToLeft")));
			this.borderLine.Size = ((System.Drawing.Size)(resources.GetObject("borderLine.Size")));
			this.borderLine.TabIndex = ((int)(resources.GetObject("borderLine.TabIndex")));
			this.borderLine.Visible = ((bool)(resources.GetObject("borderLine.Visible")));
			// 
			// splitter
			// 
			this.splitter.AccessibleDescription = resources.GetString("splitter.AccessibleDescription");
			this.splitter.AccessibleName = resources.GetString("splitter.AccessibleName");
			this.splitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitter.Anchor")));
			this.splitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitter.BackgroundImage")));
			this.splitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitter.Dock")));
			this.splitter.Enabled = ((bool)(resources.GetObject("splitter.Enabled")));
			this.splitter.Font = ((System.Drawing.Font)(resources.GetObject("splitter.Font")));
			this.splitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitter.ImeMode")));
			this.splitter.Location = ((System.Drawing.Point)(resources.GetObject("splitter.Location")));
			this.splitter.MinExtra = ((int)(resources.GetObject("splitter.MinExtra")));
			this.splitter.MinSize = ((int)(resources.GetObject("splitter.MinSize")));
			this.splitter.Name = "splitter";
			this.splitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitter.RightToLeft")));
			this.splitter.Size = ((System.Drawing.Size)(resources.GetObject("splitter.Size")));
			this.splitter.TabIndex = ((int)(resources.GetObject("splitter.TabIndex")));
			this.splitter.TabStop = false;
			this.splitter.Visible = ((bool)(resources.GetObject("splitter.Visible")));
			// 
			// pnlPreview
			// 
			this.pnlPreview.AccessibleDescription = resources.GetString("pnlPreview.AccessibleDescription");
			this.pnlPreview.AccessibleName = resources.GetString("pnlPreview.AccessibleName");
			this.pnlPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlPreview.Anchor")));
			this.pnlPreview.AutoScroll = ((bool)(resources.GetObject("pnlPreview.AutoScroll")));
			this.pnlPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlPreview.AutoScrollMargin")));
			this.pnlPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlPreview.AutoScrollMinSize")));
			this.pnlPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlPreview.BackgroundImage")));
			this.pnlPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlPreview.Dock")));
			this.pnlPreview.Enabled = ((bool)(resources.GetObject("pnlPreview.Enabled")));
			this.pnlPreview.Font = ((System.Drawing.Font)(resources.GetObject("pnlPreview.Font")));
			this.pnlPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlPreview.ImeMode")));
			this.pnlPreview.Location = ((System.Drawing.Point)(resources.GetObject("pnlPreview.Location")));
			this.pnlPreview.Name = "pnlPreview";
			this.pnlPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlPreview.RightToLeft")));
			this.pnlPreview.Size = ((System.Drawing.Size)(resources.GetObject("pnlPreview.Size")));
			this.pnlPreview.TabIndex = ((int)(resources.GetObject("pnlPreview.TabIndex")));
			this.pnlPreview.Text = resources.GetString("pnlPreview.Text");
			this.pnlPreview.Visible = ((bool)(resources.GetObject("pnlPreview.Visible")));
			// 
			// BaseSettingsPaneCtrl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnlEdit);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.pnlPreview);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "BaseSettingsPaneCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.pnlEdit.ResumeLayout(false);
			this.pnlPreviewControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateVisiblePreviewControls ()
		{
			// The checkbox and button sit inside pnlPreviewControls, so hiding the strip hides
			// both whatever their own flags say.
			pnlPreviewControls.Visible = visiblePreviewControls;
			chbAutoPreview.Visible = visibleAutoPreview;
			btnPreview.Visible = visiblePreview;
		}

		#region Preview
		public event EventHandler ShowPreview;

		private void DoFireShowPreview ()
		{
			if (ShowPreview != null)
				ShowPreview (this, EventArgs.Empty);
		}
		#endregion

		private void chbAutoPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chbAutoPreview.Checked)
			{
				// With Height 400 and a 3-pixel splitter, the edit panel gets 300 and the preview
				// panel 97.
				int h = (int)(Height * 3d / 4d);
				pnlEdit.Height = h;

				splitter.Visible = true;
				pnlPreview.Visible = true;
				pnlPreview.Height = Height - h - splitter.Height;
				// Z-order sets docking order in WinForms; bringing pnlEdit to the front last makes
				// it lay out after the preview panel and splitter.
				pnlPreview.BringToFront ();
				splitter.BringToFront ();
				pnlEdit.BringToFront ();
			}
			else
			{
				// The edit panel's height is left as it was; only the preview panel and splitter
				// are hidden.
				splitter.Visible = false;
				pnlPreview.Visible = false;
				pnlEdit.BringToFront ();
			}
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			DoFireShowPreview ();
		}
	}
}
