/*
 * Combines three font editors and a base-height input into one control that implements
 * ITextLineSettings. The readOnly field is the single source for the read-only state.
 * UpdateReadOnly pushes it to all four children, once in the constructor and again on every
 * ReadOnly set. Change notifications from every child, plus the control's Load event, all go
 * through DoFireChanged into one Changed event.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SydeVia.Xenus.PluginInterface;

#endregion

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary> 
	/// Summary description for TextLineSettingsCtrl.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TextLineSettingsCtrl : System.Windows.Forms.UserControl, ITextLineSettings
	{
		/// <summary>
		/// The ReadOnly getter returns this field rather than reading the children back. If a
		/// child's state were changed directly, the getter would still report the last value set
		/// here.
		/// </summary>
		private bool readOnly;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private FontSettingsCtrl fsMedium;
		private FontSettingsCtrl fsSmall;
		private FontSettingsCtrl fsBig;
		private InputIntegerCtrl iiBaseHeight;
		
		public TextLineSettingsCtrl()
		{
			readOnly = false;
			InitializeComponent();
			// Must come after InitializeComponent, because the child controls are null until it
			// has run.
			UpdateReadOnly();  
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region ITextLineSettings Members
		
		
		/// <summary>
		/// Returns the child control itself, so a FontSettingsController given this object edits
		/// the visible control directly.
		/// </summary>
		[Localizable(false)]
		[Browsable(false)]
		public IFontSettings BigFontSettings
		{
			get { return fsBig; }
		}

		[Browsable(false)]
		[Localizable(false)]
		public IFontSettings MediumFontSettings
		{
			get { return fsMedium; }
		}

		[Localizable(false)]
		[Browsable(false)]
		public IFontSettings SmallFontSettings
		{
			get { return fsSmall; }
		}      

		[Browsable(false)]
		[Localizable(false)]
		public int BaseLineHeight
		{
			get {  
				return iiBaseHeight.Value; 
			}
			set {
				iiBaseHeight.Value = value;
			}
		}
		
		[Browsable(false)]
		[Localizable(false)]
		public bool Completed
		{		
			get 
			{
				// All four children must be complete and the height must be zero or more. For
				// example, a complete form with a height of -1 still yields false.
				return (fsMedium.Completed) &&
					(fsSmall.Completed) && 
					(fsBig.Completed) &&
					(iiBaseHeight.Completed) &&
					(iiBaseHeight.Value >= 0);	
			}
		}

		[Browsable(true)]
		[Localizable(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set 
			{ 
				readOnly = value;
				UpdateReadOnly();
			}
		}

		private EventHandler changedEvent;

		public event EventHandler Changed
		{
			// Same pattern as the barcode control: the field becomes null once the last handler is
			// removed, which DoFireChanged checks.
			add { changedEvent = (EventHandler)Delegate.Combine(changedEvent, value); }
			remove { changedEvent = (EventHandler)Delegate.Remove(changedEvent, value); }
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextLineSettingsCtrl));
			this.fsBig = new SydeVia.WindowsPrinter.Configurator.FontSettingsCtrl();
			this.fsMedium = new SydeVia.WindowsPrinter.Configurator.FontSettingsCtrl();
			this.fsSmall = new SydeVia.WindowsPrinter.Configurator.FontSettingsCtrl();
			this.iiBaseHeight = new SydeVia.WindowsPrinter.Configurator.InputIntegerCtrl();
			this.SuspendLayout();
			// 
			// fsBig
			// 
			this.fsBig.AccessibleDescription = resources.GetString("fsBig.AccessibleDescription");
			this.fsBig.AccessibleName = resources.GetString("fsBig.AccessibleName");
			this.fsBig.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fsBig.Anchor")));
			this.fsBig.AutoScroll = ((bool)(resources.GetObject("fsBig.AutoScroll")));
			this.fsBig.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fsBig.AutoScrollMargin")));
			this.fsBig.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fsBig.AutoScrollMinSize")));
			this.fsBig.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fsBig.BackgroundImage")));
			this.fsBig.Description = resources.GetString("fsBig.Description");
			this.fsBig.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fsBig.Dock")));
			this.fsBig.Enabled = ((bool)(resources.GetObject("fsBig.Enabled")));
			this.fsBig.Font = ((System.Drawing.Font)(resources.GetObject("fsBig.Font")));
			this.fsBig.FontName = "";
			this.fsBig.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fsBig.ImeMode")));
			this.fsBig.Location = ((System.Drawing.Point)(resources.GetObject("fsBig.Location")));
			this.fsBig.Name = "fsBig";
			this.fsBig.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fsBig.RightToLeft")));
			this.fsBig.Size = ((System.Drawing.Size)(resources.GetObject("fsBig.Size")));
			this.fsBig.TabIndex = ((int)(resources.GetObject("fsBig.TabIndex")));
			this.fsBig.Visible = ((bool)(resources.GetObject("fsBig.Visible")));
			this.fsBig.Changed += new System.EventHandler(this.fsBig_Changed);
			// 
			// fsMedium
			// 
			this.fsMedium.AccessibleDescription = resources.GetString("fsMedium.AccessibleDescription");
			this.fsMedium.AccessibleName = resources.GetString("fsMedium.AccessibleName");
			this.fsMedium.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fsMedium.Anchor")));
			this.fsMedium.AutoScroll = ((bool)(resources.GetObject("fsMedium.AutoScroll")));
			this.fsMedium.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fsMedium.AutoScrollMargin")));
			this.fsMedium.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fsMedium.AutoScrollMinSize")));
			this.fsMedium.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fsMedium.BackgroundImage")));
			this.fsMedium.Description = resources.GetString("fsMedium.Description");
			this.fsMedium.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fsMedium.Dock")));
			this.fsMedium.Enabled = ((bool)(resources.GetObject("fsMedium.Enabled")));
			this.fsMedium.Font = ((System.Drawing.Font)(resources.GetObject("fsMedium.Font")));
			this.fsMedium.FontName = "";
			this.fsMedium.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fsMedium.ImeMode")));
			this.fsMedium.Location = ((System.Drawing.Point)(resources.GetObject("fsMedium.Location")));
			this.fsMedium.Name = "fsMedium";
			this.fsMedium.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fsMedium.RightToLeft")));
			this.fsMedium.Size = ((System.Drawing.Size)(resources.GetObject("fsMedium.Size")));
			this.fsMedium.TabIndex = ((int)(resources.GetObject("fsMedium.TabIndex")));
			this.fsMedium.Visible = ((bool)(resources.GetObject("fsMedium.Visible")));
			this.fsMedium.Changed += new System.EventHandler(this.fsMedium_Changed);
			// 
			// fsSmall
			// 
			this.fsSmall.AccessibleDescription = resources.GetString("fsSmall.AccessibleDescription");
			this.fsSmall.AccessibleName = resources.GetString("fsSmall.AccessibleName");
			this.fsSmall.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fsSmall.Anchor")));
			this.fsSmall.AutoScroll = ((bool)(resources.GetObject("fsSmall.AutoScroll")));
			this.fsSmall.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fsSmall.AutoScrollMargin")));
			this.fsSmall.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fsSmall.AutoScrollMinSize")));
			this.fsSmall.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fsSmall.BackgroundImage")));
			this.fsSmall.Description = resources.GetString("fsSmall.Description");
			this.fsSmall.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fsSmall.Dock")));
			this.fsSmall.Enabled = ((bool)(resources.GetObject("fsSmall.Enabled")));
			this.fsSmall.Font = ((System.Drawing.Font)(resources.GetObject("fsSmall.Font")));
			this.fsSmall.FontName = "";
			this.fsSmall.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fsSmall.ImeMode")));
			this.fsSmall.Location = ((System.Drawing.Point)(resources.GetObject("fsSmall.Location")));
			this.fsSmall.Name = "fsSmall";
			this.fsSmall.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fsSmall.RightToLeft")));
			this.fsSmall.Size = ((System.Drawing.Size)(resources.GetObject("fsSmall.Size")));
			this.fsSmall.TabIndex = ((int)(resources.GetObject("fsSmall.TabIndex")));
			this.fsSmall.Visible = ((bool)(resources.GetObject("fsSmall.Visible")));
			this.fsSmall.Changed += new System.EventHandler(this.fsSmall_Changed);
			// 
			// iiBaseHeight
			// 
			this.iiBaseHeight.AccessibleDescription = resources.GetString("iiBaseHeight.AccessibleDescription");
			this.iiBaseHeight.AccessibleName = resources.GetString("iiBaseHeight.AccessibleName");
			this.iiBaseHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("iiBaseHeight.Anchor")));
			this.iiBaseHeight.AutoScroll = ((bool)(resources.GetObject("iiBaseHeight.AutoScroll")));
			this.iiBaseHeight.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("iiBaseHeight.AutoScrollMargin")));
			this.iiBaseHeight.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("iiBaseHeight.AutoScrollMinSize")));
			this.iiBaseHeight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iiBaseHeight.BackgroundImage")));
			this.iiBaseHeight.Description = resources.GetString("iiBaseHeight.Description");
			this.iiBaseHeight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("iiBaseHeight.Dock")));
			this.iiBaseHeight.Enabled = ((bool)(resources.GetObject("iiBaseHeight.Enabled")));
			this.iiBaseHeight.Font = ((System.Drawing.Font)(resources.GetObject("iiBaseHeight.Font")));
			this.iiBaseHeight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("iiBaseHeight.ImeMode")));
			this.iiBaseHeight.Location = ((System.Drawing.Point)(resources.GetObject("iiBaseHeight.Location")));
			this.iiBaseHeight.Name = "iiBaseHeight";
			this.iiBaseHeight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("iiBaseHeight.RightToLeft")));
			this.iiBaseHeight.Size = ((System.Drawing.Size)(resources.GetObject("iiBaseHeight.Size")));
			this.iiBaseHeight.TabIndex = ((int)(resources.GetObject("iiBaseHeight.TabIndex")));
			this.iiBaseHeight.Visible = ((bool)(resources.GetObject("iiBaseHeight.Visible")));
			this.iiBaseHeight.Changed += new System.EventHandler(this.iiBaseHeight_Changed);
			// 
			// TextLineSettingsCtrl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.iiBaseHeight);
			this.Controls.Add(this.fsSmall);
			this.Controls.Add(this.fsMedium);
			this.Controls.Add(this.fsBig);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "TextLineSettingsCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.TextLineSettingsCtrl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateReadOnly()
		{
			this.fsMedium.ReadOnly = readOnly;
			this.fsSmall.ReadOnly = readOnly;
			this.fsBig.ReadOnly = readOnly;
			this.iiBaseHeight.ReadOnly = readOnly;
		}
		
		private void DoFireChanged()
		{
			if (changedEvent != null)
				changedEvent(this, EventArgs.Empty);
		}		

		/// <summary>
		/// Subscribers get one Changed notification when the control is first loaded, before the
		/// user has edited anything.
		/// </summary>
		private void TextLineSettingsCtrl_Load(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}

		/// <summary>
		/// The three font handlers and the height handler are identical. Each sends its child's
		/// change out as this control's Changed, with this control as the sender.
		/// </summary>
		private void fsBig_Changed(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}

		private void fsMedium_Changed(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}

		private void fsSmall_Changed(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}

		private void iiBaseHeight_Changed(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}


	}
}
