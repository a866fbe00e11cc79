using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
	/// <summary>
	/// Summary description for NameQuery.
	/// </summary>
	public class NameQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.ComboBox comboBox_deviceName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Список допустимых имён устройств
		/// </summary>
		static public readonly string[] DeviceNames = new string[] {
			"Connector",
			"BillAcceptor",
			"CardAcceptor",
			"Printer"
		};

		/// <summary>
		/// Инициализация диалога с пользователем
		/// </summary>
		public NameQuery()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Поддержка default button
			this.button_ok.DialogResult = DialogResult.OK;
			// The DialogResult set on each button closes the modal dialog with that result, and
			// AcceptButton and CancelButton map Enter and Esc to them.
			this.button_cancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.button_ok;
			this.CancelButton = this.button_cancel;

			// Создание списка имён устройств
			comboBox_deviceName.Items.AddRange (DeviceNames);
		}

		/// <summary>
		/// Имя устройства
		/// </summary>
		public String DeviceName
		{
			get
			{
				// This is the combo box text rather than the selected item, so a typed name
				// outside DeviceNames comes back as typed, and an empty string if nothing was
				// chosen.
				return this.comboBox_deviceName.Text;
			}
			set
			{
				// Setting the text preselects the current name when the dialog is used to rename.
				this.comboBox_deviceName.Text = value;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.button_ok = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.comboBox_deviceName = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// button_ok
			// 
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_ok.Location = new System.Drawing.Point(200, 8);
			this.button_ok.Name = "button_ok";
			this.button_ok.TabIndex = 1;
			this.button_ok.Text = "Ok";
			// 
			// button_cancel
			// 
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_cancel.Location = new System.Drawing.Point(200, 40);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.TabIndex = 2;
			this.button_cancel.Text = "Cancel";
			// 
			// comboBox_deviceName
			// 
			this.comboBox_deviceName.Location = new System.Drawing.Point(8, 8);
			this.comboBox_deviceName.Name = "comboBox_deviceName";
			this.comboBox_deviceName.Size = new System.Drawing.Size(184, 21);
			this.comboBox_deviceName.TabIndex = 3;
			// 
			// NameQuery
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 70);
			this.Controls.Add(this.comboBox_deviceName);
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.button_ok);
			this.Name = "NameQuery";
			this.Text = "?";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
