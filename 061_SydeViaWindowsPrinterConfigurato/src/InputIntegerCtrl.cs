/*
 * A labelled text box for one integer: the value box is docked right and the label fills the rest.
 * Each text change raises Changed with this control as sender. Listeners can then read Completed
 * again, which is true only when the text parses as an int.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Ввод целого числа с подписью; ввод завершён, когда текст - целое число.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class InputIntegerCtrl : UserControl, IInputInteger
	{
		private Label lblDescription;
		private TextBox txtValue;
		private EventHandler changedHandler;
		private System.ComponentModel.Container components = null;

		public InputIntegerCtrl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[Browsable(true), Localizable(true)]
		public string Description
		{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
		}

		[Browsable(false), Localizable(false)]
		public int Value
		{
			// Throws when the text is not a valid int, so read Value only after Completed is true.
			// For example, "12a" gives FormatException and "3000000000" gives OverflowException.
			get { return int.Parse(txtValue.Text); }
			set { txtValue.Text = value.ToString(); }
		}

		[Browsable(false), Localizable(false)]
		public bool Completed
		{
			get
			{
				int value;
				return int.TryParse(txtValue.Text, out value);
			}
		}

		[Browsable(true), Localizable(false)]
		public bool ReadOnly
		{
			get { return txtValue.ReadOnly; }
			set { txtValue.ReadOnly = value; }
		}

		public event EventHandler Changed
		{
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		private void InitializeComponent()
		{
			this.lblDescription = new Label();
			this.txtValue = new TextBox();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Dock = DockStyle.Fill;
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtValue
			// 
			this.txtValue.Dock = DockStyle.Right;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new Size(80, 20);
			this.txtValue.TextAlign = HorizontalAlignment.Right;
			this.txtValue.TextChanged += new EventHandler(this.txtValue_TextChanged);
			// 
			// InputIntegerCtrl
			// 
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtValue);
			this.Name = "InputIntegerCtrl";
			this.Size = new Size(320, 22);
			this.ResumeLayout(false);
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			if (changedHandler != null)
				changedHandler(this, EventArgs.Empty);
		}
	}
}
