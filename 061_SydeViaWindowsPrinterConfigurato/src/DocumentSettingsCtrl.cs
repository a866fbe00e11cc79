/*
 * Windows Forms user control that edits four integer document settings (left margin, top margin,
 * width, line spacing), each stored in its own InputIntegerCtrl child. InitializeComponent builds
 * the children and sets their layout from localized resources. Each child's Changed event is
 * relayed through DoFireChanged as one Changed event of this control, with this control as sender.
 * The ReadOnly flag lives in one field, and UpdateReadOnly copies it to all four children, so
 * UpdateReadOnly can only run after InitializeComponent has created them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using SydeVia.Xenus.PluginInterface;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SydeVia.WindowsPrinter.Configurator
{
	[ComVisible(false)]
	public class DocumentSettingsCtrl : System.Windows.Forms.UserControl, IDocumentSettings
	{
  	  /// <summary>
  	  /// Required designer variable.
  	  /// </summary>
   	 private System.ComponentModel.Container components = null;

	   private bool readOnly;

	   private InputIntegerCtrl iiLeftMargin;
	   private InputIntegerCtrl iiTopMargin;
	   private InputIntegerCtrl iiWidth;
	   private InputIntegerCtrl iiLineSpace;

	   private EventHandler changedHandler;
   
   	public DocumentSettingsCtrl()
   	{
   		  readOnly = false;
    		// This call is required by the Windows.Forms Designer.
    		InitializeComponent();
            // This call must follow InitializeComponent because UpdateReadOnly dereferences the
            // four child inputs, which are null until then.
            UpdateReadOnly();
   	}

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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


    // [[ State property

		// Get Left margin
		/// <include file='doc.xml' path='doc/class[@name="DocumentSettingsCtrl"]/LeftMargin/get/*' />
    [
    	Localizable(false),
    	Browsable(false)
    ]
		public int LeftMargin
		{
			get
			{
				return iiLeftMargin.Value;
			}
			set
			{
				iiLeftMargin.Value=value;
			}
		}

		// Get Top margin
		/// <include file='doc.xml' path='doc/class[@name="DocumentSettingsCtrl"]/TopMargin/get/*' />
    [
    	Localizable(false),
    	Browsable(false)
    ]
		public int TopMargin
		{
			get
			{
				return iiTopMargin.Value;
			}
			set
			{
				iiTopMargin.Value=value;
			}
		}

		// Get Width
		/// <include file='doc.xml' path='doc/class[@name="DocumentSettingsCtrl"]/Width/get/*' />
    [
    	Localizable(false),
    	Browsable(false)
    ]
		public int Width
		{
			// Returns the child input's value, not a pixel size, because this property hides the
			// inherited Control.Width for code typed as this class.
			get
			{
				return iiWidth.Value;
			}
			set
			{
				iiWidth.Value=value;
			}
		}

		// Get Line space
		/// <include file='doc.xml' path='doc/class[@name="DocumentSettingsCtrl"]/LineSpace/get/*' />
    [
    	Localizable(false),
    	Browsable(false)
    ]
		public int LineSpace
		{
			get
			{
				return iiLineSpace.Value;
			}
			set
			{
				iiLineSpace.Value=value;
			}
		}

		/// <include file='doc.xml' path='doc/class[@name="DocumentSettingsCtrl"]/Completed/get/*' />
    [
    	Localizable(false),
    	Browsable(false)
    ]
		public bool Completed
		{
			get
			{
				// The result is true only when all four inputs report Completed, so a single
				// unfinished field makes the whole control incomplete.
				return iiLeftMargin.Completed&&
				       iiTopMargin.Completed&&
				       iiWidth.Completed&&
				       iiLineSpace.Completed;
			}
		}

    /// <summary>
    /// Загружать параметры из КД;false - параметры вводит пользователь
    /// </summary>
    [
    	Localizable(false),
    	Browsable(true)
    ]
    public bool ReadOnly
    {
        get { return readOnly; }
        set
        {
            readOnly = value;
            // Setting the flag immediately pushes it to every child input; the getter reads only
            // the stored field.
            UpdateReadOnly();
        }
    }

  // ]] State property 

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DocumentSettingsCtrl));
        this.iiLeftMargin = new InputIntegerCtrl();
        this.iiTopMargin = new InputIntegerCtrl();
        this.iiWidth = new InputIntegerCtrl();
        this.iiLineSpace = new InputIntegerCtrl();
        this.SuspendLayout();
        // 
        // iiLeftMargin
        // 
        this.iiLeftMargin.AccessibleDescription = ((string)(resources.GetObject("iiLeftMargin.AccessibleDescription")));
        this.iiLeftMargin.AccessibleName = ((string)(resources.GetObject("iiLeftMargin.AccessibleName")));
        this.iiLeftMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("iiLeftMargin.Anchor")));
        this.iiLeftMargin.AutoScroll = ((bool)(resources.GetObject("iiLeftMargin.AutoScroll")));
        this.iiLeftMargin.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("iiLeftMargin.AutoScrollMargin")));
        this.iiLeftMargin.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("iiLeftMargin.AutoScrollMinSize")));
        this.iiLeftMargin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iiLeftMargin.BackgroundImage")));
        this.iiLeftMargin.Description = ((string)(resources.GetObject("iiLeftMargin.Description")));
        this.iiLeftMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("iiLeftMargin.Dock")));
        this.iiLeftMargin.Enabled = ((bool)(resources.GetObject("iiLeftMargin.Enabled")));
        this.iiLeftMargin.Font = ((System.Drawing.Font)(resources.GetObject("iiLeftMargin.Font")));
        this.iiLeftMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("iiLeftMargin.ImeMode")));
        this.iiLeftMargin.Location = ((System.Drawing.Point)(resources.GetObject("iiLeftMargin.Location")));
        this.iiLeftMargin.Name = "iiLeftMargin";
        this.iiLeftMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("iiLeftMargin.RightToLeft")));
        this.iiLeftMargin.Size = ((System.Drawing.Size)(resources.GetObject("iiLeftMargin.Size")));
        this.iiLeftMargin.TabIndex = ((int)(resources.GetObject("iiLeftMargin.TabIndex")));
        this.iiLeftMargin.Visible = ((bool)(resources.GetObject("iiLeftMargin.Visible")));
        this.iiLeftMargin.Changed += new System.EventHandler(this.iiLeftMargin_Changed);
        // 
        // iiTopMargin
        // 
        this.iiTopMargin.AccessibleDescription = ((string)(resources.GetObject("iiTopMargin.AccessibleDescription")));
        this.iiTopMargin.AccessibleName = ((string)(resources.GetObject("iiTopMargin.AccessibleName")));
        this.iiTopMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("iiTopMargin.Anchor")));
        this.iiTopMargin.AutoScroll = ((bool)(resources.GetObject("iiTopMargin.AutoScroll")));
        this.iiTopMargin.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("iiTopMargin.AutoScrollMargin")));
        this.iiTopMargin.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("iiTopMargin.AutoScrollMinSize")));
        this.iiTopMargin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iiTopMargin.BackgroundImage")));
        this.iiTopMargin.Description = ((string)(resources.GetObject("iiTopMargin.Description")));
        this.iiTopMargin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("iiTopMargin.Dock")));
        this.iiTopMargin.Enabled = ((bool)(resources.GetObject("iiTopMargin.Enabled")));
        this.iiTopMargin.Font = ((System.Drawing.Font)(resources.GetObject("iiTopMargin.Font")));
        this.iiTopMargin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("iiTopMargin.ImeMode")));
        this.iiTopMargin.Location = ((System.Drawing.Point)(resources.GetObject("iiTopMargin.Location")));
        this.iiTopMargin.Name = "iiTopMargin";
        this.iiTopMargin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("iiTopMargin.RightToLeft")));
        this.iiTopMargin.Size = ((System.Drawing.Size)(resources.GetObject("iiTopMargin.Size")));
        this.iiTopMargin.TabIndex = ((int)(resources.GetObject("iiTopMargin.TabIndex")));
        this.iiTopMargin.Visible = ((bool)(resources.GetObject("iiTopMargin.Visible")));
        this.iiTopMargin.Changed += new System.EventHandler(this.iiTopMargin_Changed);
        // 
        // iiWidth
        // 
        this.iiWidth.AccessibleDescription = ((string)(resources.GetObject("iiWidth.AccessibleDescription")));
        this.iiWidth.AccessibleName = ((string)(resources.GetObject("iiWidth.AccessibleName")));
        this.iiWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("iiWidth.Anchor")));
        this.iiWidth.AutoScroll = ((bool)(resources.GetObject("iiWidth.AutoScroll")));
        this.iiWidth.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("iiWidth.AutoScrollMargin")));
        this.iiWidth.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("iiWidth.AutoScrollMinSize")));
        this.iiWidth.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iiWidth.BackgroundImage")));
        this.iiWidth.Description = ((string)(resources.GetObject("iiWidth.Description")));
        this.iiWidth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("iiWidth.Dock")));
        this.iiWidth.Enabled = ((bool)(resources.GetObject("iiWidth.Enabled")));
        this.iiWidth.Font = ((System.Drawing.Font)(resources.GetObject("iiWidth.Font")));
        this.iiWidth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("iiWidth.ImeMode")));
        this.iiWidth.Location = ((System.Drawing.Point)(resources.GetObject("iiWidth.Location")));
        this.iiWidth.Name = "iiWidth";
        this.iiWidth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("iiWidth.RightToLeft")));
        this.iiWidth.Size = ((System.Drawing.Size)(resources.GetObject("iiWidth.Size")));
        this.iiWidth.TabIndex = ((int)(resources.GetObject("iiWidth.TabIndex")));
        this.iiWidth.Visible = ((bool)(resources.GetObject("iiWidth.Visible")));
        this.iiWidth.Changed += new System.EventHandler(this.iiWidth_Changed);
        // 
        // iiLineSpace
        // 
        this.iiLineSpace.AccessibleDescription = ((string)(resources.GetObject("iiLineSpace.AccessibleDescription")));
        this.iiLineSpace.AccessibleName = ((string)(resources.GetObject("iiLineSpace.AccessibleName")));
        this.iiLineSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("iiLineSpace.Anchor")));
        this.iiLineSpace.AutoScroll = ((bool)(resources.GetObject("iiLineSpace.AutoScroll")));
        this.iiLineSpace.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("iiLineSpace.AutoScrollMargin")));
        this.iiLineSpace.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("iiLineSpace.AutoScrollMinSize")));
        this.iiLineSpace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iiLineSpace.BackgroundImage")));
        this.iiLineSpace.Description = ((string)(resources.GetObject("iiLineSpace.Description")));
        this.iiLineSpace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("iiLineSpace.Dock")));
        this.iiLineSpace.Enabled = ((bool)(resources.GetObject("iiLineSpace.Enabled")));
        this.iiLineSpace.Font = ((System.Drawing.Font)(resources.GetObject("iiLineSpace.Font")));
        this.iiLineSpace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("iiLineSpace.ImeMode")));
        this.iiLineSpace.Location = ((System.Drawing.Point)(resources.GetObject("iiLineSpace.Location")));
        this.iiLineSpace.Name = "iiLineSpace";
        this.iiLineSpace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("iiLineSpace.RightToLeft")));
        this.iiLineSpace.Size = ((System.Drawing.Size)(resources.GetObject("iiLineSpace.Size")));
        this.iiLineSpace.TabIndex = ((int)(resources.GetObject("iiLineSpace.TabIndex")));
        this.iiLineSpace.Visible = ((bool)(resources.GetObject("iiLineSpace.Visible")));
        this.iiLineSpace.Changed += new System.EventHandler(this.iiLineSpace_Changed);
        // 
        // DocumentSettingsCtrl
        // 
        this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
        this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
        this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
        this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
        this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
        this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
        this.Controls.Add(this.iiLineSpace);
        this.Controls.Add(this.iiWidth);
        this.Controls.Add(this.iiTopMargin);
        this.Controls.Add(this.iiLeftMargin);
        this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
        this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
        this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
        this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
        this.Name = "DocumentSettingsCtrl";
        this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
        this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        this.ResumeLayout(false);
    }

    #endregion

    public event EventHandler Changed
    {
      // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls do not
      // interleave while updating the shared changedHandler delegate.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        changedHandler += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        changedHandler -= value;
      }
    }

    private void UpdateReadOnly()
    {
        iiLeftMargin.ReadOnly = readOnly;
        iiTopMargin.ReadOnly = readOnly;
        iiWidth.ReadOnly = readOnly;
        iiLineSpace.ReadOnly = readOnly;
    }

    private void DoFireChanged()
    {
      // With no subscribers changedHandler is null, and this check skips the call instead of
      // throwing.
      if (changedHandler != null)
      {
      	  changedHandler(this,EventArgs.Empty);
      }
    }

    /// <summary>
    /// All four child handlers ignore which child fired and raise the same Changed event, so
    /// subscribers re-read the properties to learn what changed.
    /// </summary>
    private void iiLeftMargin_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void iiTopMargin_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void iiWidth_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }

    private void iiLineSpace_Changed(object sender, EventArgs e)
    {
      DoFireChanged();
    }
  }
}
