/*
 * Dialog for one nominal: a note code and a face value typed as text. NominalId and NominalValue
 * convert the text on every read, so callers read them only after OK, and OK is accepted only when
 * both parse as Int32.
 */
using System;
using System.Windows.Forms;

namespace SydeVia.DraroVan.XenusConfigurator
{
	/// <summary>
	/// Asks for a note code and its face value; OK is taken only when both are whole numbers.
	/// </summary>
	public class NominalDlg : Form
	{
		private Label label_Id;
		private Label label_Value;
		private TextBox textBox_Id;
		private TextBox textBox_Value;
		private Button button_ok;
		private Button button_cancel;

		public NominalDlg()
		{
			InitializeComponent();
		}

		public int NominalId
		{
			get { return Convert.ToInt32(textBox_Id.Text); }
			set { textBox_Id.Text = value.ToString(); }
		}

		public int NominalValue
		{
			get { return Convert.ToInt32(textBox_Value.Text); }
			set { textBox_Value.Text = value.ToString(); }
		}

		private void InitializeComponent()
		{
			this.label_Id = new System.Windows.Forms.Label();
			this.label_Value = new System.Windows.Forms.Label();
			this.textBox_Id = new System.Windows.Forms.TextBox();
			this.textBox_Value = new System.Windows.Forms.TextBox();
			this.button_ok = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.label_Id.Location = new System.Drawing.Point(8, 11);
			this.label_Id.Size = new System.Drawing.Size(96, 20);
			this.label_Id.Text = "Код купюры:";
			this.label_Value.Location = new System.Drawing.Point(8, 39);
			this.label_Value.Size = new System.Drawing.Size(96, 20);
			this.label_Value.Text = "Номинал:";
			this.textBox_Id.Location = new System.Drawing.Point(112, 8);
			this.textBox_Id.Name = "textBox_Id";
			this.textBox_Id.Size = new System.Drawing.Size(168, 20);
			this.textBox_Id.TabIndex = 0;
			this.textBox_Value.Location = new System.Drawing.Point(112, 36);
			this.textBox_Value.Name = "textBox_Value";
			this.textBox_Value.Size = new System.Drawing.Size(168, 20);
			this.textBox_Value.TabIndex = 1;
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_ok.Location = new System.Drawing.Point(120, 72);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(75, 23);
			this.button_ok.TabIndex = 2;
			this.button_ok.Text = "OK";
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_cancel.Location = new System.Drawing.Point(205, 72);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(75, 23);
			this.button_cancel.TabIndex = 3;
			this.button_cancel.Text = "Отмена";
			this.AcceptButton = this.button_ok;
			this.CancelButton = this.button_cancel;
			this.ClientSize = new System.Drawing.Size(288, 104);
			this.Controls.Add(this.label_Id);
			this.Controls.Add(this.label_Value);
			this.Controls.Add(this.textBox_Id);
			this.Controls.Add(this.textBox_Value);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.button_cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NominalDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Номинал";
			this.ResumeLayout(false);
		}

		private void button_ok_Click(object sender, EventArgs e)
		{
			int number;
			// One variable takes both parse results because only success matters; for example "10"
			// and "abc" fails on the second parse and the dialog stays open.
			if (Int32.TryParse(textBox_Id.Text, out number) && Int32.TryParse(textBox_Value.Text, out number))
			{
				// The OK button has no DialogResult of its own, so this assignment is what closes
				// the modal dialog.
				DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show(this, "Код купюры и номинал должны быть целыми числами.", "Номинал", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
