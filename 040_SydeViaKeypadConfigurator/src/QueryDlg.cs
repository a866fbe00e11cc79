/*
 * A modal dialog that asks for a key code and a value as integers. Callers can prefill both fields
 * through the KeyId and ValueID setters and read them back after the dialog closes. Cancel closes
 * the dialog through its DialogResult. OK runs button_ok_Click, which rejects non-integer text
 * and, when validation is requested, also rejects a key code the configurator already holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeVia.KeypadConfigurator
{
	public class QueryDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox_ValueID;
		private System.Windows.Forms.TextBox textBox_KeyID;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// When this is false, the configurator is never consulted, so any pair of integers is
		/// accepted.
		/// </summary>
		bool isValidationRequared = false;
		KeypadConfiguratorClass configurator = null;

		public QueryDlg(KeypadConfiguratorClass configurator, bool isValidationRequared)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.configurator = configurator;
			// The Cancel button closes the form on its own. The OK button has no DialogResult, so
			// only button_ok_Click decides whether the dialog closes.
			this.button_cancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.button_ok;
			this.CancelButton = this.button_cancel;
			this.isValidationRequared = isValidationRequared;
		}

		public Int32 KeyId
		{
			get
			{
				// Convert.ToInt32 throws on non-integer text. The click handler checks the same
				// text before it sets an OK result.
				return Convert.ToInt32(textBox_KeyID.Text);
			}
			set
			{
				textBox_KeyID.Text = Convert.ToString(value);
			}
		}

		public Int32 ValueID
		{
			get
			{
				return Convert.ToInt32(textBox_ValueID.Text);
			}
			set
			{
				textBox_ValueID.Text = Convert.ToString(value);
			}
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.button_cancel = new System.Windows.Forms.Button();
			this.button_ok = new System.Windows.Forms.Button();
			this.textBox_ValueID = new System.Windows.Forms.TextBox();
			this.textBox_KeyID = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// button_cancel
			// 
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_cancel.Location = new System.Drawing.Point(192, 96);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(80, 24);
			this.button_cancel.TabIndex = 11;
			this.button_cancel.Text = "Cancel";
			// 
			// button_ok
			// 
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_ok.Location = new System.Drawing.Point(24, 96);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(80, 24);
			this.button_ok.TabIndex = 10;
			this.button_ok.Text = "OK";
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			// 
			// textBox_ValueID
			// 
			this.textBox_ValueID.Location = new System.Drawing.Point(104, 56);
			this.textBox_ValueID.Name = "textBox_ValueID";
			this.textBox_ValueID.Size = new System.Drawing.Size(168, 20);
			this.textBox_ValueID.TabIndex = 9;
			this.textBox_ValueID.Text = "";
			// 
			// textBox_KeyID
			// 
			this.textBox_KeyID.Location = new System.Drawing.Point(104, 16);
			this.textBox_KeyID.Name = "textBox_KeyID";
			this.textBox_KeyID.Size = new System.Drawing.Size(168, 20);
			this.textBox_KeyID.TabIndex = 8;
			this.textBox_KeyID.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Номинал:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Идентификатор:";
			// 
			// QueryDlg
			// 
			this.AcceptButton = this.button_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button_cancel;
			this.ClientSize = new System.Drawing.Size(296, 150);
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.textBox_ValueID);
			this.Controls.Add(this.textBox_KeyID);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QueryDlg";
			this.Text = "QueryDlg";
			this.ResumeLayout(false);

		}
		#endregion

		private void button_ok_Click(object sender, System.EventArgs e)
		{
			// Both fields must hold whole numbers, because KeyId and ValueID parse them.
			Int32 number;
			// The parsed number is thrown away; only success matters. The check stops at the first
			// field that fails.
			if(!Int32.TryParse(textBox_KeyID.Text, out number) || !Int32.TryParse(textBox_ValueID.Text, out number))
			{
				MessageBox.Show("Код клавиши и значение должны быть целыми числами.", "Worning", MessageBoxButtons.OK);
				return;
			}
			if(isValidationRequared)
			{
				// If the key is already defined, DialogResult is left unset, so the dialog stays
				// open and the user can enter a different key code.
				if(!configurator.ContainsKey(KeyId))
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					MessageBox.Show("Повторное определение клавиши '" + KeyId + "'.", "Worning", MessageBoxButtons.OK);
				}
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
