/*
 * Shows a wizard page for editing a keypad driver's port number and baud rate and a list of
 * key-to-value bindings, all held by a KeypadConfiguratorClass built from an XML configuration
 * node. The constructor links the two text boxes to named settings. On Load, the configurator
 * fills the list and text boxes. When the page changes, it reads the text boxes back and writes
 * the mapping. The Add, Edit and Delete buttons gather input through QueryDlg or a confirmation
 * box and pass each change to the configurator together with the list view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;

namespace SydeVia.KeypadConfigurator {
	public class KeypadConfiguratorManualPage: WizardPage {
		private KeypadConfiguratorClass configurator;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage_driver;
		private System.Windows.Forms.TabPage tabPage_mapping;
		private System.Windows.Forms.Label label_BaudRate;
		private System.Windows.Forms.Label label_PortNumber;
		private SydeVia.Xenus.Configuration.ValidatingTextBox validatingTextBox_PortNumber;
		private SydeVia.Xenus.Configuration.ValidatingTextBox validatingTextBox_BaudRate;
		private System.Windows.Forms.ListView listView_KeyMap;
		private System.Windows.Forms.ColumnHeader columnHeader_key;
		private System.Windows.Forms.ColumnHeader columnHeader_Value;
		private System.Windows.Forms.Button button_edit;
		private System.Windows.Forms.Button button_delete;
		private System.Windows.Forms.Button button_add;
		private System.ComponentModel.IContainer components = null;

		public KeypadConfiguratorManualPage(XmlNode configurationNode) {
			//
			// Required for Windows Form Designer support
			//

			this.InitializeComponent();
			// The configurator must exist before presenters are registered on it, and
			// InitializeComponent must run first so the text boxes it wraps are not null.
			this.configurator = new KeypadConfiguratorClass(configurationNode);

			// Registers each text box under a setting name, so FeedPresentation and
			// HarvestPresentation know which control shows which value.
			this.configurator.SetPresenter("PortNumber", new ValidatingTextBoxPresenter(this.validatingTextBox_PortNumber) );
			this.configurator.SetPresenter("BaudRate", new ValidatingTextBoxPresenter(this.validatingTextBox_BaudRate) );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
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
		private void InitializeComponent() {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_driver = new System.Windows.Forms.TabPage();
            this.tabPage_mapping = new System.Windows.Forms.TabPage();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.label_PortNumber = new System.Windows.Forms.Label();
            this.validatingTextBox_PortNumber = new SydeVia.Xenus.Configuration.ValidatingTextBox();
            this.validatingTextBox_BaudRate = new SydeVia.Xenus.Configuration.ValidatingTextBox();
            this.listView_KeyMap = new System.Windows.Forms.ListView();
            this.columnHeader_key = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Value = new System.Windows.Forms.ColumnHeader();
            this.button_edit = new System.Windows.Forms.Button();
            this.button_delete = new System.Windows.Forms.Button();
            this.button_add = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage_driver.SuspendLayout();
            this.tabPage_mapping.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_driver);
            this.tabControl1.Controls.Add(this.tabPage_mapping);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(506, 328);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage_driver
            // 
            this.tabPage_driver.Controls.Add(this.validatingTextBox_BaudRate);
            this.tabPage_driver.Controls.Add(this.validatingTextBox_PortNumber);
            this.tabPage_driver.Controls.Add(this.label_BaudRate);
            this.tabPage_driver.Controls.Add(this.label_PortNumber);
            this.tabPage_driver.Location = new System.Drawing.Point(4, 22);
            this.tabPage_driver.Name = "tabPage_driver";
            this.tabPage_driver.Size = new System.Drawing.Size(498, 302);
            this.tabPage_driver.TabIndex = 0;
            this.tabPage_driver.Text = "Драйвер клавиатуры";
            // 
            // tabPage_mapping
            // 
            this.tabPage_mapping.Controls.Add(this.button_edit);
            this.tabPage_mapping.Controls.Add(this.button_delete);
            this.tabPage_mapping.Controls.Add(this.button_add);
            this.tabPage_mapping.Controls.Add(this.listView_KeyMap);
            this.tabPage_mapping.Location = new System.Drawing.Point(4, 22);
            this.tabPage_mapping.Name = "tabPage_mapping";
            this.tabPage_mapping.Size = new System.Drawing.Size(498, 302);
            this.tabPage_mapping.TabIndex = 1;
            this.tabPage_mapping.Text = "Маппинг";
            // 
            // label_BaudRate
            // 
            this.label_BaudRate.Location = new System.Drawing.Point(8, 32);
            this.label_BaudRate.Name = "label_BaudRate";
            this.label_BaudRate.TabIndex = 3;
            this.label_BaudRate.Text = "Скорость:";
            // 
            // label_PortNumber
            // 
            this.label_PortNumber.Location = new System.Drawing.Point(8, 8);
            this.label_PortNumber.Name = "label_PortNumber";
            this.label_PortNumber.TabIndex = 2;
            this.label_PortNumber.Text = "Номер порта:";
            // 
            // validatingTextBox_PortNumber
            //
            this.validatingTextBox_PortNumber.Anchor =
                ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right );
            this.validatingTextBox_PortNumber.Location = new System.Drawing.Point(112, 8);
            this.validatingTextBox_PortNumber.Name = "validatingTextBox_PortNumber";
            this.validatingTextBox_PortNumber.Regex = "";
            this.validatingTextBox_PortNumber.Size = new System.Drawing.Size(376, 20);
            this.validatingTextBox_PortNumber.TabIndex = 4;
            // 
            // validatingTextBox_BaudRate
            //
            this.validatingTextBox_BaudRate.Anchor =
                ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right );
            this.validatingTextBox_BaudRate.Location = new System.Drawing.Point(112, 32);
            this.validatingTextBox_BaudRate.Name = "validatingTextBox_BaudRate";
            this.validatingTextBox_BaudRate.Regex = "";
            this.validatingTextBox_BaudRate.Size = new System.Drawing.Size(376, 20);
            this.validatingTextBox_BaudRate.TabIndex = 5;
            // 
            // listView_KeyMap
            // 
            this.listView_KeyMap.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listView_KeyMap.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader_key,
                                                                                               this.columnHeader_Value});
            this.listView_KeyMap.FullRowSelect = true;
            this.listView_KeyMap.GridLines = true;
            this.listView_KeyMap.Location = new System.Drawing.Point(8, 8);
            this.listView_KeyMap.Name = "listView_KeyMap";
            this.listView_KeyMap.Size = new System.Drawing.Size(496, 192);
            this.listView_KeyMap.TabIndex = 1;
            this.listView_KeyMap.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_key
            // 
            this.columnHeader_key.Text = "Key";
            // 
            // columnHeader_Value
            // 
            this.columnHeader_Value.Text = "Value";
            // 
            // button_edit
            // 
            this.button_edit.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_edit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_edit.Location = new System.Drawing.Point(144, 216);
            this.button_edit.Name = "button_edit";
            this.button_edit.Size = new System.Drawing.Size(72, 24);
            this.button_edit.TabIndex = 7;
            this.button_edit.Text = "Edit...";
            this.button_edit.Click += new System.EventHandler(this.button_edit_Click);
            // 
            // button_delete
            // 
            this.button_delete.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.button_delete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_delete.Location = new System.Drawing.Point(360, 216);
            this.button_delete.Name = "button_delete";
            this.button_delete.Size = new System.Drawing.Size(72, 24);
            this.button_delete.TabIndex = 6;
            this.button_delete.Text = "Delete";
            this.button_delete.Click += new System.EventHandler(this.button_delete_Click);
            // 
            // button_add
            // 
            this.button_add.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_add.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button_add.Location = new System.Drawing.Point(48, 216);
            this.button_add.Name = "button_add";
            this.button_add.Size = new System.Drawing.Size(72, 24);
            this.button_add.TabIndex = 5;
            this.button_add.Text = "Add...";
            this.button_add.Click += new System.EventHandler(this.button_add_Click);
            // 
            // KeypadConfiguratorManualPage
            //
            this.Controls.Add(this.tabControl1);
            this.Name = "KeypadConfiguratorManualPage";
            this.Load += new System.EventHandler(this.KeypadConfiguratorManualPage_Load);
            this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.KeypadConfiguratorManualPage_PageChange);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_driver.ResumeLayout(false);
            this.tabPage_mapping.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// NextEnabled is set only after both reads succeed. Only ArgumentException is caught and
		/// shown; any other exception leaves this handler.
		/// </summary>
		private void KeypadConfiguratorManualPage_Load(object sender, System.EventArgs e) {
			WizardForm form = (WizardForm) this.FindForm();
			form.CancelEnabled = true;
			form.IsFinalPage   = true;

			try {
				this.configurator.ReadMapping(this.listView_KeyMap);
				this.configurator.FeedPresentation();
                form.NextEnabled = true;
			}
			catch(ArgumentException exception) {
				MessageBox.Show(this.FindForm(), exception.Message, "Ошибка загрузки настроек",  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// Returning false keeps the wizard on this page. Any exception from saving is shown and
		/// blocks the page change. Text box values are harvested before the mapping is updated.
		/// </summary>
		private bool KeypadConfiguratorManualPage_PageChange() {
			try {
				this.configurator.HarvestPresentation();
				this.configurator.UpdateMapping();
				return true;
			}
			catch(Exception exception) {
				MessageBox.Show(this.FindForm(), exception.Message, "Ошибка сохранения настроек",  MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		private void button_add_Click(object sender, System.EventArgs e) {

			// The true flag marks add mode; the edit handler passes false.
			QueryDlg queryDlg = new QueryDlg(this.configurator,true);	//Вызов окна
			queryDlg.ShowDialog();

			if (queryDlg.DialogResult == DialogResult.OK)		//Если от пользователя получили результат
			{
				this.configurator.Bind( queryDlg.KeyId,queryDlg.ValueID,this.listView_KeyMap );
			}

		}

		/// <summary>
		/// Nothing is removed unless the user confirms with OK.
		/// </summary>
		private void button_delete_Click(object sender, System.EventArgs e) {
			DialogResult result = MessageBox.Show("Вы уверены, что хотите удалить выбранные записи?","Confirmation",MessageBoxButtons.OKCancel);
			if (DialogResult.OK == result)
			{
				ListView.SelectedListViewItemCollection itemsToDelete = this.listView_KeyMap.SelectedItems;
				foreach (ListViewItem item in itemsToDelete)
				{
					this.configurator.RemoveBinding(item,this.listView_KeyMap);
				}
			}

		}

		/// <summary>
		/// Each selected row opens its own dialog, prefilled from the row's two cells, which are
		/// parsed as Int32. Convert.ToInt32 throws on text that is not a whole number, and this
		/// handler does not catch it.
		/// </summary>
		private void button_edit_Click(object sender, System.EventArgs e) {
			ListView.SelectedListViewItemCollection itemsToDelete = this.listView_KeyMap.SelectedItems;
			foreach (ListViewItem item in itemsToDelete)
			{
				QueryDlg queryDlg = new QueryDlg(this.configurator,false);	//Вызов окна
				queryDlg.KeyId = System.Convert.ToInt32( item.SubItems[0].Text );
				queryDlg.ValueID = System.Convert.ToInt32( item.SubItems[1].Text );
				queryDlg.ShowDialog();

				if (queryDlg.DialogResult == DialogResult.OK)		//Если от пользователя получили результат
				{
					// The row and list view are handed over so the configurator can update the
					// existing entry instead of adding one.
					this.configurator.ReplaceBinding( queryDlg.KeyId,queryDlg.ValueID,item,this.listView_KeyMap );
				}
			}

		}
	}
}
