/*
 * Edits a relay-switcher configuration stored in an XML node: an availability flag, a port number,
 * and for each relay an interval and a list of device names. InitPresentation builds the
 * configurator from the node, binds the checkbox and port box to it as presenters, registers each
 * relay child node and fills the relay combo. FeedPresentation pushes the stored values into the
 * controls, and HarvestPresentation writes them back. Picking a relay in the combo makes it
 * currentRele, and the interval box and the Add, Delete and Change buttons all act on that relay.
 * InitPresentation must run before feeding, harvesting or any handler that uses configurator.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SydeVia.Xenus.Configuration;
using System.Xml;


namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Summary description for DumbReleSwitcherConfiguratorInformer.
	/// </summary>
	public class DumbReleSwitcherConfiguratorInformer : System.Windows.Forms.UserControl
	{
    /// <summary>
    /// Backing field for ReadOnly; the selection handlers read it when deciding whether to
    /// re-enable the buttons.
    /// </summary>
    private bool isReadOnly = false;
    private System.Windows.Forms.Label label_ComportNumber;
    private System.Windows.Forms.CheckBox checkBox_Available;
    private System.Windows.Forms.GroupBox groupBox_Rele;
    private System.Windows.Forms.ComboBox comboBox_Rele;
    private System.Windows.Forms.Label label_Index;
    private System.Windows.Forms.Label label_Interval;
    private System.Windows.Forms.TextBox textBox_Interval;
    private System.Windows.Forms.ListBox listBox_Devices;
    private System.Windows.Forms.Button button_Add;
    private System.Windows.Forms.Button button_Delete;
    private System.Windows.Forms.Button button_Change;
    private System.Windows.Forms.TextBox textBox_ComportNumber;
    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created only by InitPresentation, so it stays null until then.
		/// </summary>
		private DumbReleSwitcherConfiguratorClass configurator = null;
    /// <summary>
    /// Relay picked in the combo; null until the first allowed index is chosen, and all interval
    /// and device edits go to it.
    /// </summary>
    private DumbReleSwitcherConfiguratorClass.Rele currentRele = null;
    /// <summary>
    /// One dialog instance is reused for Add and Change, so the combo text from its last use stays
    /// until it is overwritten.
    /// </summary>
    NameQueryDlg nameQueryDlg = new NameQueryDlg();

    /// <summary>
    /// Designer constructor: configurator stays null here, so InitPresentation has to be called
    /// before the control is fed or used.
    /// </summary>
    public DumbReleSwitcherConfiguratorInformer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			ReadOnly = true;
		}

		/// <summary>
		/// Any error in binding or feeding is shown in a message box instead of being thrown to the
		/// caller.
		/// </summary>
		public DumbReleSwitcherConfiguratorInformer( System.Xml.XmlNode configurationNode )
		{
			try {
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();
				InitPresentation( configurationNode);
				FeedPresentation();
				ReadOnly = true;
			}
			catch ( Exception exc )
			{
        MessageBox.Show( FindForm(), exc.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

		}

    public void InitPresentation( System.Xml.XmlNode configurationNode)
		{
			configurator = new DumbReleSwitcherConfiguratorClass( configurationNode );
			configurator.SetPresenter( "available", new CheckBoxPresenter( checkBox_Available) );
			configurator.SetPresenter( "ComportNumber", new ControlPresenter( textBox_ComportNumber) );
      // Each node matching ReleNodeName under the configuration node becomes one relay; if none
      // match, no relay is registered.
      XmlNodeList releNodeList = configurationNode.SelectNodes( DumbReleSwitcherConfiguratorClass.ReleNodeName);
      foreach( XmlNode releNode in releNodeList)
      {
        configurator.AddRele( releNode);
      }
      // The combo offers every index in ReleIndexes, and each selection is checked with
      // IsAllowedIndex before use.
      comboBox_Rele.Items.AddRange( DumbReleSwitcherConfiguratorClass.ReleIndexes);
		}


		/// <summary>
		/// Установить read-only
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return isReadOnly;
			}
			set
			{
				isReadOnly = value;
				checkBox_Available.Enabled = ! isReadOnly;
				textBox_ComportNumber.ReadOnly = isReadOnly;
        // Every set disables all three buttons; the combo and list selection handlers turn them
        // back on according to isReadOnly.
        button_Delete.Enabled = false;
        button_Change.Enabled = false;
        button_Add.Enabled = false;
        textBox_Interval.ReadOnly = isReadOnly;
			}
		}

		public void FeedPresentation()
		{
			configurator.FeedPresentation();
		}

		/// <summary>
		/// Снять данные с контролов и сохранить их в XML
		/// </summary>
		public void HarvestPresentation()
		{
      configurator.HarvestPresentation();
      // Relay intervals and devices are saved by a separate call from the presenter-bound fields.
      configurator.HarvestRelePresentation();
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
		private void InitializeComponent()
		{
      this.checkBox_Available = new System.Windows.Forms.CheckBox();
      this.label_ComportNumber = new System.Windows.Forms.Label();
      this.textBox_ComportNumber = new System.Windows.Forms.TextBox();
      this.groupBox_Rele = new System.Windows.Forms.GroupBox();
      this.button_Change = new System.Windows.Forms.Button();
      this.button_Delete = new System.Windows.Forms.Button();
      this.button_Add = new System.Windows.Forms.Button();
      this.listBox_Devices = new System.Windows.Forms.ListBox();
      this.textBox_Interval = new System.Windows.Forms.TextBox();
      this.label_Interval = new System.Windows.Forms.Label();
      this.label_Index = new System.Windows.Forms.Label();
      this.comboBox_Rele = new System.Windows.Forms.ComboBox();
      this.groupBox_Rele.SuspendLayout();
      this.SuspendLayout();
      // 
      // checkBox_Available
      // 
      this.checkBox_Available.Location = new System.Drawing.Point(8, 8);
      this.checkBox_Available.Name = "checkBox_Available";
      this.checkBox_Available.TabIndex = 0;
      this.checkBox_Available.Text = "Доступен";
      // 
      // label_ComportNumber
      // 
      this.label_ComportNumber.Location = new System.Drawing.Point(112, 8);
      this.label_ComportNumber.Name = "label_ComportNumber";
      this.label_ComportNumber.TabIndex = 1;
      this.label_ComportNumber.Text = "Номер порта:";
      // 
      // textBox_ComportNumber
      // 
      this.textBox_ComportNumber.Location = new System.Drawing.Point(216, 8);
      this.textBox_ComportNumber.Name = "textBox_ComportNumber";
      this.textBox_ComportNumber.Size = new System.Drawing.Size(168, 20);
      this.textBox_ComportNumber.TabIndex = 2;
      this.textBox_ComportNumber.Text = "";
      // 
      // groupBox_Rele
      // 
      this.groupBox_Rele.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox_Rele.Controls.Add(this.button_Change);
      this.groupBox_Rele.Controls.Add(this.button_Delete);
      this.groupBox_Rele.Controls.Add(this.button_Add);
      this.groupBox_Rele.Controls.Add(this.listBox_Devices);
      this.groupBox_Rele.Controls.Add(this.textBox_Interval);
      this.groupBox_Rele.Controls.Add(this.label_Interval);
      this.groupBox_Rele.Controls.Add(this.label_Index);
      this.groupBox_Rele.Controls.Add(this.comboBox_Rele);
      this.groupBox_Rele.Location = new System.Drawing.Point(0, 32);
      this.groupBox_Rele.Name = "groupBox_Rele";
      this.groupBox_Rele.Size = new System.Drawing.Size(384, 184);
      this.groupBox_Rele.TabIndex = 3;
      this.groupBox_Rele.TabStop = false;
      this.groupBox_Rele.Text = "Реле";
      // 
      // button_Change
      // 
      this.button_Change.Location = new System.Drawing.Point(216, 120);
      this.button_Change.Name = "button_Change";
      this.button_Change.TabIndex = 7;
      this.button_Change.Text = "Изменить...";
      this.button_Change.Click += new System.EventHandler(this.button_Change_Click);
      // 
      // button_Delete
      // 
      this.button_Delete.Location = new System.Drawing.Point(216, 88);
      this.button_Delete.Name = "button_Delete";
      this.button_Delete.TabIndex = 6;
      this.button_Delete.Text = "Удалить";
      this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
      // 
      // button_Add
      // 
      this.button_Add.Location = new System.Drawing.Point(216, 56);
      this.button_Add.Name = "button_Add";
      this.button_Add.TabIndex = 5;
      this.button_Add.Text = "Добавить...";
      this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
      // 
      // listBox_Devices
      // 
      this.listBox_Devices.Location = new System.Drawing.Point(8, 40);
      this.listBox_Devices.Name = "listBox_Devices";
      this.listBox_Devices.Size = new System.Drawing.Size(168, 134);
      this.listBox_Devices.TabIndex = 4;
      this.listBox_Devices.SelectedIndexChanged += new System.EventHandler(this.listBox_Devices_SelectedIndexChanged);
      // 
      // textBox_Interval
      // 
      this.textBox_Interval.Location = new System.Drawing.Point(256, 16);
      this.textBox_Interval.Name = "textBox_Interval";
      this.textBox_Interval.Size = new System.Drawing.Size(120, 20);
      this.textBox_Interval.TabIndex = 3;
      this.textBox_Interval.Text = "";
      this.textBox_Interval.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Interval_Validating);
      this.textBox_Interval.Validated += new System.EventHandler(this.textBox_Interval_Validated);
      // 
      // label_Interval
      // 
      this.label_Interval.Location = new System.Drawing.Point(192, 16);
      this.label_Interval.Name = "label_Interval";
      this.label_Interval.Size = new System.Drawing.Size(64, 23);
      this.label_Interval.TabIndex = 2;
      this.label_Interval.Text = "Интервал:";
      // 
      // label_Index
      // 
      this.label_Index.Location = new System.Drawing.Point(8, 16);
      this.label_Index.Name = "label_Index";
      this.label_Index.Size = new System.Drawing.Size(48, 23);
      this.label_Index.TabIndex = 1;
      this.label_Index.Text = "Индекс:";
      // 
      // comboBox_Rele
      // 
      this.comboBox_Rele.Location = new System.Drawing.Point(56, 16);
      this.comboBox_Rele.Name = "comboBox_Rele";
      this.comboBox_Rele.Size = new System.Drawing.Size(121, 21);
      this.comboBox_Rele.TabIndex = 0;
      this.comboBox_Rele.SelectedIndexChanged += new System.EventHandler(this.comboBox_Rele_SelectedIndexChanged);
      // 
      // DumbReleSwitcherConfiguratorInformer
      // 
      this.Controls.Add(this.groupBox_Rele);
      this.Controls.Add(this.textBox_ComportNumber);
      this.Controls.Add(this.label_ComportNumber);
      this.Controls.Add(this.checkBox_Available);
      this.Name = "DumbReleSwitcherConfiguratorInformer";
      this.Size = new System.Drawing.Size(392, 232);
      this.groupBox_Rele.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

    private void comboBox_Rele_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string index = comboBox_Rele.Text;
      // The interval typed for the previous relay is written into it before switching, so an edit
      // that was not yet validated is kept.
      if ( currentRele != null )
        currentRele.Interval = int.Parse ( textBox_Interval.Text);
      // For an index that is not allowed, nothing else changes and the previous relay stays
      // current.
      if ( configurator.IsAllowedIndex(index) )
      {
        currentRele = configurator[index];
        textBox_Interval.Text = currentRele.Interval.ToString();
        button_Add.Enabled = ! isReadOnly;
        // The list is refilled with no selection, so Delete and Change stay off until a device is
        // picked.
        button_Delete.Enabled = false;
        button_Change.Enabled = false;
        listBox_Devices.Items.Clear();
        listBox_Devices.BeginUpdate();
        foreach( string deviceName in currentRele.Devices)
        {
          listBox_Devices.Items.Add( deviceName);
        }
        listBox_Devices.EndUpdate();
      }
    }

    private void button_Delete_Click(object sender, System.EventArgs e)
    {
      if ( currentRele == null ) 
        return;
      // Any answer other than Yes leaves the device in place.
      DialogResult result = MessageBox.Show( "Вы увенены что хотите удалить этот элемент?", "Вы уверены?...", MessageBoxButtons.YesNo);
      if ( result != DialogResult.Yes )
        return;
      string deviceName = (string) listBox_Devices.SelectedItem;
      // SelectedItem is null when nothing is selected, and then nothing is removed.
      if ( deviceName != null && deviceName != string.Empty )
      {
        currentRele.RemoveDevice ( deviceName);
        listBox_Devices.Items.Remove( deviceName);
      }
    }

    private void button_Add_Click(object sender, System.EventArgs e)
    {
      nameQueryDlg.ShowDialog();
      if ( nameQueryDlg.DialogResult == DialogResult.OK )
      {
        string newDeviceName = nameQueryDlg.DeviceName;
        // Add is enabled only after a relay has been picked in the combo, which sets currentRele.
        currentRele.AddDevice( newDeviceName);
        listBox_Devices.Items.Add( newDeviceName);
      }    
    }

    private void button_Change_Click(object sender, System.EventArgs e)
    {
      string deviceName = (string) listBox_Devices.SelectedItem;
      if ( deviceName != null && deviceName != string.Empty )
      {
        // The dialog opens prefilled with the selected name.
        nameQueryDlg.DeviceName = deviceName;
        nameQueryDlg.ShowDialog();
        if ( nameQueryDlg.DialogResult == DialogResult.OK )
        {
          string newDeviceName = nameQueryDlg.DeviceName;
          currentRele.RenameDevice( deviceName, newDeviceName);
          // The entry is removed and re-added, so a renamed device moves to the end of the list.
          listBox_Devices.Items.Remove( deviceName);
          listBox_Devices.Items.Add( newDeviceName);
        }
      }
    }

    /// <summary>
    /// Runs only when Validating did not cancel, so the text parses as an integer here.
    /// </summary>
    private void textBox_Interval_Validated(object sender, System.EventArgs e)
    {
      if ( currentRele != null )
        currentRele.Interval = int.Parse ( textBox_Interval.Text);
    }

    /// <summary>
    /// Cancelling keeps focus in the box until it holds an integer, for example "12" passes and
    /// "12a" is held; with no relay chosen nothing is checked.
    /// </summary>
    private void textBox_Interval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if ( currentRele != null )
      {
        try 
        {
          int.Parse ( textBox_Interval.Text);
          e.Cancel = false;
        } 
        catch ( Exception )
        {
          e.Cancel = true;
        }
      }
    }

    private void listBox_Devices_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string deviceName = listBox_Devices.SelectedItem as string;
      if ( deviceName == null || deviceName == string.Empty )
      {
        button_Delete.Enabled = false;
        button_Change.Enabled = false;
      } 
      else
      {
        // A real selection enables Delete and Change only when the control is editable.
        button_Delete.Enabled = ! isReadOnly;
        button_Change.Enabled = ! isReadOnly;
      }
    }
  }
}
