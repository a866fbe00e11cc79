/*
 * Presents one integer input as the base height of a barcode line, behind the IBarcodeLineSettings
 * interface. BaseLineHeight, Completed and ReadOnly pass straight through to the embedded
 * InputIntegerCtrl. That input's Changed event is raised again as this control's own Changed
 * event, with this control as the sender. The constructor must run InitializeComponent before any
 * of these members are used, because each one dereferences iiBaseHeight.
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
	/// Summary description for BarcodeLineSettingsCtrl.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BarcodeLineSettingsCtrl : System.Windows.Forms.UserControl, IBarcodeLineSettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private InputIntegerCtrl iiBaseHeight;
		
		public BarcodeLineSettingsCtrl()
		{
			InitializeComponent();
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

		# region IBarcodeLineSettings Members

        	[Localizable(false)]
        	[Browsable(false)]
        	public int BaseLineHeight
        	{
                	get { return iiBaseHeight.Value; }
                	set { iiBaseHeight.Value = value; }
        	}

        	[Browsable(false)]
        	[Localizable(false)]
        	public bool Completed
        	{              
            		// Reflects only the input control's own completeness check; unlike the
            		// text-line control, no range check on the value is added here.
            		get { return iiBaseHeight.Completed;}
        	}

        	[Localizable(false)]
        	[Browsable(true)]
        	public bool ReadOnly
        	{
	                get { return iiBaseHeight.ReadOnly; }
        	        set { iiBaseHeight.ReadOnly = value; }
        	}

        	private EventHandler changedEvent;

        	/// <summary>
        	/// Handlers are kept in a private delegate field so DoFireChanged can invoke them.
        	/// Removing a handler that was never added leaves the chain unchanged. Removing the
        	/// last handler sets the field back to null.
        	/// </summary>
        	public event EventHandler Changed
        	{
                	add
                	{
                    		changedEvent = (EventHandler)System.Delegate.Combine(changedEvent, value);
                	}
                	remove
                	{
                    		changedEvent = (EventHandler)System.Delegate.Remove(changedEvent, value);
                	}
        	}

        	#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BarcodeLineSettingsCtrl));
			this.iiBaseHeight = new SydeVia.WindowsPrinter.Configurator.InputIntegerCtrl();
			this.SuspendLayout();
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
			// BarcodeLineSettingsCtrl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.iiBaseHeight);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "BarcodeLineSettingsCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		private void DoFireChanged()
		{
			// A null field means nobody is subscribed, so the event is skipped.
			if (changedEvent != null)
				changedEvent(this, EventArgs.Empty);
		}		
		
		/// <summary>
		/// Forwards the input's change notification to subscribers of this control, so they never
		/// see the inner control as the sender.
		/// </summary>
		private void iiBaseHeight_Changed(object sender, System.EventArgs e)
		{
			DoFireChanged();
		}
		
		
	}
}
