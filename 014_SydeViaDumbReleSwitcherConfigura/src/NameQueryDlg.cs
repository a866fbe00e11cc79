using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.DumbReleSwitcherConfigurator
{
  /// <summary>
  /// Summary description for NameQueryDlg.
  /// </summary>
  public class NameQueryDlg : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button button_ok;
    private System.Windows.Forms.Button button_cancel;
    private System.Windows.Forms.ComboBox comboBox_deviceName;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public NameQueryDlg()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Each button carries a dialog result, so clicking it closes the modal dialog and the caller
      // reads the choice from DialogResult.
      button_ok.DialogResult = DialogResult.OK;
      button_cancel.DialogResult = DialogResult.Cancel;
      // Enter and Escape map to Ok and Cancel.
      AcceptButton = button_ok;
      CancelButton = button_cancel;
      comboBox_deviceName.Items.AddRange( DeviceNames); 
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing )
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
      this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.button_ok.Location = new System.Drawing.Point(200, 8);
      this.button_ok.Name = "button_ok";
      this.button_ok.TabIndex = 1;
      this.button_ok.Text = "Ok";
      // 
      // button_cancel
      // 
      this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
      // NameQueryDialog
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

    /// <summary>
    /// Массив возможных типов устройств
    /// </summary>
    public static readonly string[] DeviceNames = { "Connector", "BillAcceptor", "CardAcceptor", "Printer" };

    /// <summary>
    /// Получить или установить имя устройства для реле
    /// </summary>
    public string DeviceName
    {
      get
      {
        // Returns the typed text rather than the selected item, so a name outside DeviceNames, or
        // an empty one, can come back.
        return comboBox_deviceName.Text;
      }
      set
      {
        comboBox_deviceName.Text = value;
      }
    }
  }
}
