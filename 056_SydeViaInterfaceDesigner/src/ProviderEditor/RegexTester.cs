/*
 * Hosts a small tool window that checks whether a pattern matches a sample string. The pattern
 * arrives through RegexString, because its text box is read-only. Each edit of the test string
 * rebuilds the pattern and shows the outcome in the bottom box: green for a match, red for no
 * match or for an invalid pattern. Pressing Escape closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SydeVia.InterfaceDesigner.ProviderEditor
{
	public class RegexTester : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label regex_label;
		private System.Windows.Forms.Label testString_label;
		private System.Windows.Forms.TextBox regex_textBox;
		private System.Windows.Forms.TextBox testString_textBox;
		private System.Windows.Forms.TextBox result_textBox;
		private const string Match_True = "Совпадает...";
		private const string Match_False = "Нет совпадений.";

		private System.ComponentModel.Container components = null;

		public RegexTester()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setting the pattern does not refresh the result; the result box changes only on the next
		/// edit of the test string.
		/// </summary>
		public string RegexString
		{
			get {return regex_textBox.Text;}
			set {regex_textBox.Text = value;}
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
			this.regex_label = new System.Windows.Forms.Label();
			this.testString_label = new System.Windows.Forms.Label();
			this.regex_textBox = new System.Windows.Forms.TextBox();
			this.testString_textBox = new System.Windows.Forms.TextBox();
			this.result_textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// regex_label
			// 
			this.regex_label.Location = new System.Drawing.Point(8, 8);
			this.regex_label.Name = "regex_label";
			this.regex_label.Size = new System.Drawing.Size(136, 23);
			this.regex_label.TabIndex = 3;
			this.regex_label.Text = "Регулярное выражение: ";
			// 
			// testString_label
			// 
			this.testString_label.Location = new System.Drawing.Point(8, 32);
			this.testString_label.Name = "testString_label";
			this.testString_label.Size = new System.Drawing.Size(128, 23);
			this.testString_label.TabIndex = 2;
			this.testString_label.Text = "Тестовая строка: ";
			// 
			// regex_textBox
			// 
			this.regex_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.regex_textBox.Location = new System.Drawing.Point(144, 8);
			this.regex_textBox.Name = "regex_textBox";
			this.regex_textBox.ReadOnly = true;
			this.regex_textBox.Size = new System.Drawing.Size(238, 20);
			this.regex_textBox.TabIndex = 1;
			this.regex_textBox.Text = "";
			// 
			// testString_textBox
			// 
			this.testString_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.testString_textBox.Location = new System.Drawing.Point(144, 32);
			this.testString_textBox.Name = "testString_textBox";
			this.testString_textBox.Size = new System.Drawing.Size(238, 20);
			this.testString_textBox.TabIndex = 0;
			this.testString_textBox.Text = "";
			this.testString_textBox.TextChanged += new System.EventHandler(this.testString_textBox_TextChanged);
			// 
			// result_textBox
			// 
			this.result_textBox.BackColor = System.Drawing.SystemColors.Control;
			this.result_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.result_textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.result_textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.result_textBox.Location = new System.Drawing.Point(0, 59);
			this.result_textBox.Name = "result_textBox";
			this.result_textBox.ReadOnly = true;
			this.result_textBox.Size = new System.Drawing.Size(392, 19);
			this.result_textBox.TabIndex = 6;
			this.result_textBox.Text = "";
			this.result_textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// RegexTester
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 78);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.result_textBox,
																		  this.testString_textBox,
																		  this.regex_textBox,
																		  this.testString_label,
																		  this.regex_label});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(800, 104);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 104);
			this.Name = "RegexTester";
			this.ShowInTaskbar = false;
			this.Text = "Проверка регулярного выражения";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RegexTester_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void testString_textBox_TextChanged(object sender, System.EventArgs e)
		{
			Regex r;
			try
			{
				// The pattern is rebuilt on every keystroke so it always reflects the current
				// text; an invalid pattern such as "(" throws ArgumentException here.
				r = new Regex(regex_textBox.Text);
			}
			catch (ArgumentException ex)
			{
				// An invalid pattern is reported in the result box.
				result_textBox.Text = ex.Message;
				result_textBox.ForeColor = Color.Red;
				return;
			}
			
			// IsMatch finds a match anywhere in the text, so the pattern "ab" matches "cab" unless
			// it is anchored with ^ and $.
			bool isMatch = r.IsMatch(testString_textBox.Text);
			if (isMatch)
			{
				result_textBox.Text = Match_True;
				result_textBox.ForeColor = Color.LimeGreen;
			}
			else
			{
				result_textBox.Text = Match_False;
				result_textBox.ForeColor = Color.Red;
			}
		}

		private void RegexTester_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape reaches this handler even while a text box has focus, because KeyPreview is
			// set on the form.
			if (e.KeyCode == Keys.Escape)
				this.Close();
		}
	}
}
