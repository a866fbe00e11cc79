/*
 * A tool window that checks whether the files named in a loaded interface document exist on disk.
 * PresentModel stores the model and passes its InterfaceDocument to ResourceDocFile, which also
 * sets the title. The Run button selects every attribute named file anywhere in the document,
 * resolves relative paths against the model's BaseURI and lists each missing file together with
 * the attribute's XPath. Escape closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace SydeVia.InterfaceDesigner
{
	/// <summary>
	/// Summary description for ResourceValidator.
	/// </summary>
	public class ResourceValidator : System.Windows.Forms.Form
	{
		/// <summary>
		/// XPath that selects every attribute named file at any depth of the document.
		/// </summary>
		private static readonly string FileTagDesc = "//@file";

		private System.Windows.Forms.Button button_Run;
		private System.Windows.Forms.Button button_Clear;
		private System.Windows.Forms.RichTextBox output_richTextBox;
		private readonly string nameSeparator = ": ";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only through ResourceDocFile; Run does nothing while it is null.
		/// </summary>
		private System.Xml.XmlDocument resourceDoc = null;
		private DataModel dataModel = null;

		public ResourceValidator()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Очищает интерфейс.
		/// </summary>
		public void ClearModelPresentation() 
		{
			// Заголовок
			Text = base.Name;

			// The title goes back to the form's Name and earlier output is removed.
			output_richTextBox.Clear();
		}


		/// <summary>
		/// Выводит модель данных на экран.
		/// </summary>
		/// <param name="dataModel">модель данных</param>
		public void PresentModel(DataModel dataModel) 
		{
			ClearModelPresentation();

			if (dataModel == null || !dataModel.IsLoaded)
				return;

			this.dataModel = dataModel;
			Enabled = true; 

			// Показыем документ
			this.ResourceDocFile = this.dataModel.InterfaceDocument;
		}

		/// <summary>
		/// Задает файл проверяемых ресурсов
		/// </summary>
		public XmlDocument ResourceDocFile 
		{
			set
			{ 
				resourceDoc = value;
				if(resourceDoc!=null) 
				{
					Text = base.Name + nameSeparator + dataModel.BaseURI;
				}
			} 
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.button_Run = new System.Windows.Forms.Button();
			this.button_Clear = new System.Windows.Forms.Button();
			this.output_richTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// button_Run
			// 
			this.button_Run.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Run.Location = new System.Drawing.Point(8, 8);
			this.button_Run.Name = "button_Run";
			this.button_Run.TabIndex = 0;
			this.button_Run.Text = "Запуск";
			this.button_Run.Click += new System.EventHandler(this.button_Run_Click);
			// 
			// button_Clear
			// 
			this.button_Clear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Clear.Location = new System.Drawing.Point(96, 8);
			this.button_Clear.Name = "button_Clear";
			this.button_Clear.TabIndex = 1;
			this.button_Clear.Text = "Очистить";
			this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
			// 
			// output_richTextBox
			// 
			this.output_richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.output_richTextBox.Location = new System.Drawing.Point(8, 40);
			this.output_richTextBox.Name = "output_richTextBox";
			this.output_richTextBox.ReadOnly = true;
			this.output_richTextBox.Size = new System.Drawing.Size(496, 176);
			this.output_richTextBox.TabIndex = 2;
			this.output_richTextBox.Text = "";
			// 
			// ResourceValidator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 222);
			this.Controls.Add(this.output_richTextBox);
			this.Controls.Add(this.button_Clear);
			this.Controls.Add(this.button_Run);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.Name = "ResourceValidator";
			this.ShowInTaskbar = false;
			this.Text = "ResourceValidator";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ResourceValidator_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void button_Clear_Click(object sender, System.EventArgs e)
		{
			output_richTextBox.Clear();
		}

		private void button_Run_Click(object sender, System.EventArgs e)
		{
			if( resourceDoc != null ) 
			{
				// Each run replaces the earlier output with a header line and then appends one
				// line per missing file.
				output_richTextBox.Text = "Validating: " + resourceDoc.BaseURI + Environment.NewLine + Environment.NewLine;

				XmlNodeList file_list = resourceDoc.DocumentElement.SelectNodes(FileTagDesc);
				foreach(XmlNode attribute in file_list) 
				{
					if(attribute.Value != null) 
					{
						string path = attribute.Value.ToString();
						if( ! Path.IsPathRooted(path) ) 
						{
							// A relative path is joined to the model's BaseURI, so "img\a.png"
							// with a base of "C:\proj" becomes "C:\proj\img\a.png"; a rooted path
							// is used as it stands.
							path = Path.Combine(dataModel.BaseURI, path);
						}

						if( ! File.Exists(path) ) 
						{
							// The XPath selects only attributes, so the cast gives the attribute
							// for Utils.GetXPath; files that exist add no output.
							XmlAttribute actualAttribute = attribute as XmlAttribute;
							output_richTextBox.AppendText(String.Format(
								"'{0}' not found: '{1}' {2}", 
								Utils.GetXPath(actualAttribute), 
								attribute.Value.ToString(), 
								Environment.NewLine));
						}
					}
				}
			}
		}

		private void ResourceValidator_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is set, so the form receives Escape before its child controls do.
			if( e.KeyCode == Keys.Escape ) 
			{
				this.Close();
			}
		}
	}
}
