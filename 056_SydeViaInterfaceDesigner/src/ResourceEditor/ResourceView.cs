using System.Windows.Forms; //System.Windows.Forms.dll
using System.Drawing;


namespace SydeVia.InterfaceDesigner.ResourceEditor
{
	/// <summary>
	/// Fallback view for resource types with no preview; subclasses override PresentResource to
	/// show real content, otherwise the docked label message stays visible.
	/// </summary>
	public class ResourceView : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        protected System.Windows.Forms.Label label_Message;
        private System.ComponentModel.Container components = null;

		public ResourceView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Does nothing here so the placeholder message remains; overrides receive the base URL to
		/// resolve resource paths against.
		/// </summary>
		public virtual void PresentResource(string baseUrl, DataModel.Resource resource)
		{
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			// Only disposes designer components on an explicit Dispose, not from the finalizer.
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
        }

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.label_Message = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// 
			// label_Message
			// 
			this.label_Message.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label_Message.Location = new System.Drawing.Point(0, 0);
			this.label_Message.Name = "label_Message";
			this.label_Message.Size = new System.Drawing.Size(408, 344);
			this.label_Message.TabIndex = 0;
			this.label_Message.Text = "Для данного типа ресурсов нет отображения.";
			this.label_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			this.Controls.Add(this.label_Message);

			//
			// ResourcesView
			//
			this.Name = "ResourcesView";
			this.Size = new System.Drawing.Size(408, 344);

			this.ResumeLayout(false);
        }
		#endregion
    }
}
