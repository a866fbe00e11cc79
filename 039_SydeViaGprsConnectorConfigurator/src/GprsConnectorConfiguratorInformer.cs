/*
 * Shows a GPRS connector's settings in a read-only user control with three tabs: the connection
 * list, ping parameters and connector flags with the connection attempt limit. The XML constructor
 * creates the shared configurator, binds settings to controls in InitPresentation, copies the
 * values into them with FeedPresentation, then locks editing. HarvestPresentation copies values
 * back in the opposite direction. InitPresentation must run before FeedPresentation or
 * HarvestPresentation, because only it sets configurator.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.PluginInterface;

namespace SydeVia.GprsConnectorConfigurator
{ 
	public class GprsConnectorConfiguratorInformer : UserControl
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private SydeVia.GprsConnectorConfigurator.GprsConnnectionControl gprsConnnectionControl;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Backing field for ReadOnly; both constructors set it to true once the controls exist.
		/// </summary>
		private bool isReadOnly = false;

		/// <summary>
		/// Builds an empty control without a configurator, so a caller must call InitPresentation
		/// before feeding or harvesting. Only this constructor sets the attempt limit tooltip.
		/// </summary>
		public GprsConnectorConfiguratorInformer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			toolTip1.SetToolTip(maxConnectionAttempt_numericUpDown,
				"При превышении данного числа попыток установить связь, устройство посылает запрос на перезагрузку терминала");

			ReadOnly = true;
		}

		public GprsConnectorConfiguratorInformer(XmlNode configurationNode)
		{
			// Load errors are shown to the user, not rethrown, so the control is still created. If
			// the failure comes before ReadOnly is set, the ping and connector groups stay
			// enabled.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				InitPresentation(configurationNode);
				FeedPresentation();
				ReadOnly = true;
			}
			catch (System.Exception exception)
			{
				MessageBox.Show(FindForm(), exception.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	
		public void InitPresentation(XmlNode configurationNode)
		{
			configurator = new GprsConnectorConfiguratorClass(configurationNode);
			XmlNodeList connectionsTags = configurationNode.SelectNodes(GprsConnectorConfiguratorClass.connectionsNodeName);
			// More than one Connections element is rejected. With none, no connections are added
			// and the list stays empty.
			if (connectionsTags.Count > 1)
			{
				throw new System.ArgumentException("Разрешено не более одного тега <Connections>.");
			}
			if (connectionsTags.Count > 0)
			{
				configurator.connectionsNodes = connectionsTags.Item(0);
				// Each Connection child is added in document order.
				XmlNodeList connectionTags = configurator.connectionsNodes.SelectNodes(GprsConnectorConfiguratorClass.connectionNodeName);
				if (connectionTags != null)
				{
					foreach (XmlNode connectionTag in connectionTags)
					{
						configurator.AddConnection(connectionTag);
					}
				}
			}
			configurator.SetConnnectionsPresenter(gprsConnnectionControl);
			// These presenter keys must match the setting names the configurator reads and writes.
			// Nested ping values use a slash path under Ping.
			configurator.SetPresenter("switchedOn", new CheckBoxPresenter(switchedOn_checkBox));
			configurator.SetPresenter("powerResetEnabled", new CheckBoxPresenter(powerResetEnabled_checkBox));
			
			// The numeric box limits this value to 1 through int.MaxValue, with 5 as the designer
			// default.
			configurator.SetPresenter("MaxConnectionAttempt", new ControlPresenter(maxConnectionAttempt_numericUpDown));
			
			configurator.SetPresenter("Ping/PingHostName", new ControlPresenter(textBox_PingHostName));
			configurator.SetPresenter("Ping/PingIntervalTimeout", new ControlPresenter(textBox_PingIntervalTimeout));
			configurator.SetPresenter("Ping/PingWaitingTimeout", new ControlPresenter(textBox_PingWaitingTimeout));
			configurator.SetPresenter("Ping/PingPacketSize", new ControlPresenter(textBox_PingPacketSize));
			configurator.SetPresenter("Ping/PingFailedMaxNumber", new ControlPresenter(textBox_PingFailedMaxNumber));
		}

		/// <summary>
		/// Locks the editing groups and passes the flag to the connection control. The tab control
		/// stays enabled, so pages can still be switched while editing is locked.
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
				groupBox_Ping.Enabled = !isReadOnly;
				gprsConnnectionControl.ReadOnly = isReadOnly;
				connector_groupBox.Enabled = !isReadOnly;
			}
		}

		/// <summary>
		/// Copies the bound settings into their controls first, then fills the connection list.
		/// </summary>
		public void FeedPresentation()
		{
			configurator.FeedPresentation();
			configurator.FeedConnnectionsPresentation();
		}

		/// <summary>
		/// The connection control stores the entry it is showing before the configurator collects
		/// values, so edits to that entry are included.
		/// </summary>
		public void HarvestPresentation()
		{
			gprsConnnectionControl.HarvestCurrentPresentation();
			configurator.HarvestPresentation();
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.gprsConnnectionControl = new SydeVia.GprsConnectorConfigurator.GprsConnnectionControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox_Ping = new System.Windows.Forms.GroupBox();
			this.textBox_PingFailedMaxNumber = new System.Windows.Forms.TextBox();
			this.textBox_PingPacketSize = new System.Windows.Forms.TextBox();
			this.textBox_PingWaitingTimeout = new System.Windows.Forms.TextBox();
			this.textBox_PingIntervalTimeout = new System.Windows.Forms.TextBox();
			this.textBox_PingHostName = new System.Windows.Forms.TextBox();
			this.label_PingFailedMaxNumber = new System.Windows.Forms.Label();
			this.label_PingPacketSize = new System.Windows.Forms.Label();
			this.label_PingWaitingTimeout = new System.Windows.Forms.Label();
			this.label_PingIntervalTimeout = new System.Windows.Forms.Label();
			this.label_PingHostName = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.connector_groupBox = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.maxConnectionAttempt_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.switchedOn_checkBox = new System.Windows.Forms.CheckBox();
			this.powerResetEnabled_checkBox = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox_Ping.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.connector_groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.maxConnectionAttempt_numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(496, 512);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.gprsConnnectionControl);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(488, 486);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Connection";
			// 
			// gprsConnnectionControl
			// 
			this.gprsConnnectionControl.DNSAddress = "";
			this.gprsConnnectionControl.DNSAlternateAddress = "";
			this.gprsConnnectionControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gprsConnnectionControl.EntryName = "";
			this.gprsConnnectionControl.InitCommand = "";
			this.gprsConnnectionControl.IPAddress = "";
			this.gprsConnnectionControl.Location = new System.Drawing.Point(0, 0);
			this.gprsConnnectionControl.ModemComPortNumber = "";
			this.gprsConnnectionControl.Name = "gprsConnnectionControl";
			this.gprsConnnectionControl.Password = "";
			this.gprsConnnectionControl.PhoneNumber = "";
			this.gprsConnnectionControl.PIN = "";
			this.gprsConnnectionControl.ReadOnly = true;
			this.gprsConnnectionControl.Size = new System.Drawing.Size(488, 486);
			this.gprsConnnectionControl.TabIndex = 0;
			this.gprsConnnectionControl.UserName = "";			
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox_Ping);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(488, 486);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Ping";
            // 
			// groupBox_Ping
			// 
			this.groupBox_Ping.Controls.Add(this.textBox_PingFailedMaxNumber);
			this.groupBox_Ping.Controls.Add(this.textBox_PingPacketSize);
			this.groupBox_Ping.Controls.Add(this.textBox_PingWaitingTimeout);
			this.groupBox_Ping.Controls.Add(this.textBox_PingIntervalTimeout);
			this.groupBox_Ping.Controls.Add(this.textBox_PingHostName);
			this.groupBox_Ping.Controls.Add(this.label_PingFailedMaxNumber);
			this.groupBox_Ping.Controls.Add(this.label_PingPacketSize);
			this.groupBox_Ping.Controls.Add(this.label_PingWaitingTimeout);
			this.groupBox_Ping.Controls.Add(this.label_PingIntervalTimeout);
			this.groupBox_Ping.Controls.Add(this.label_PingHostName);
			this.groupBox_Ping.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox_Ping.Location = new System.Drawing.Point(0, 0);
			this.groupBox_Ping.Name = "groupBox_Ping";
			this.groupBox_Ping.Size = new System.Drawing.Size(488, 486);
			this.groupBox_Ping.TabIndex = 0;
			this.groupBox_Ping.TabStop = false;
			this.groupBox_Ping.Text = "Пинг";
			// 
			// textBox_PingFailedMaxNumber
			// 
			this.textBox_PingFailedMaxNumber.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBox_PingFailedMaxNumber.Location = new System.Drawing.Point(128, 112);
			this.textBox_PingFailedMaxNumber.Name = "textBox_PingFailedMaxNumber";
			this.textBox_PingFailedMaxNumber.Size = new System.Drawing.Size(352, 20);
			this.textBox_PingFailedMaxNumber.TabIndex = 9;
			this.textBox_PingFailedMaxNumber.Text = "";
			// 
			// textBox_PingPacketSize
			// 
			this.textBox_PingPacketSize.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBox_PingPacketSize.Location = new System.Drawing.Point(128, 88);
			this.textBox_PingPacketSize.Name = "textBox_PingPacketSize";
			this.textBox_PingPacketSize.Size = new System.Drawing.Size(352, 20);
			this.textBox_PingPacketSize.TabIndex = 8;
			this.textBox_PingPacketSize.Text = "";
			// 
			// textBox_PingWaitingTimeout
			// 
			this.textBox_PingWaitingTimeout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBox_PingWaitingTimeout.Location = new System.Drawing.Point(128, 64);
			this.textBox_PingWaitingTimeout.Name = "textBox_PingWaitingTimeout";
			this.textBox_PingWaitingTimeout.Size = new System.Drawing.Size(352, 20);
			this.textBox_PingWaitingTimeout.TabIndex = 7;
			this.textBox_PingWaitingTimeout.Text = "";
			// 
			// textBox_PingIntervalTimeout
			// 
			this.textBox_PingIntervalTimeout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBox_PingIntervalTimeout.Location = new System.Drawing.Point(128, 40);
			this.textBox_PingIntervalTimeout.Name = "textBox_PingIntervalTimeout";
			this.textBox_PingIntervalTimeout.Size = new System.Drawing.Size(352, 20);
			this.textBox_PingIntervalTimeout.TabIndex = 6;
			this.textBox_PingIntervalTimeout.Text = "";
			// 
			// textBox_PingHostName
			// 
			this.textBox_PingHostName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBox_PingHostName.Location = new System.Drawing.Point(128, 16);
			this.textBox_PingHostName.Name = "textBox_PingHostName";
			this.textBox_PingHostName.Size = new System.Drawing.Size(352, 20);
			this.textBox_PingHostName.TabIndex = 5;
			this.textBox_PingHostName.Text = "";
			// 
			// label_PingFailedMaxNumber
			// 
			this.label_PingFailedMaxNumber.Location = new System.Drawing.Point(8, 112);
			this.label_PingFailedMaxNumber.Name = "label_PingFailedMaxNumber";
			this.label_PingFailedMaxNumber.Size = new System.Drawing.Size(120, 24);
			this.label_PingFailedMaxNumber.TabIndex = 4;
			this.label_PingFailedMaxNumber.Text = "Макс. число ошибок:";
			// 
			// label_PingPacketSize
			// 
			this.label_PingPacketSize.Location = new System.Drawing.Point(8, 88);
			this.label_PingPacketSize.Name = "label_PingPacketSize";
			this.label_PingPacketSize.Size = new System.Drawing.Size(120, 24);
			this.label_PingPacketSize.TabIndex = 3;
			this.label_PingPacketSize.Text = "Размер покета:";
			// 
			// label_PingWaitingTimeout
			// 
			this.label_PingWaitingTimeout.Location = new System.Drawing.Point(8, 64);
			this.label_PingWaitingTimeout.Name = "label_PingWaitingTimeout";
			this.label_PingWaitingTimeout.Size = new System.Drawing.Size(120, 24);
			this.label_PingWaitingTimeout.TabIndex = 2;
			this.label_PingWaitingTimeout.Text = "Время ожидания:";
			// 
			// label_PingIntervalTimeout
			// 
			this.label_PingIntervalTimeout.Location = new System.Drawing.Point(8, 40);
			this.label_PingIntervalTimeout.Name = "label_PingIntervalTimeout";
			this.label_PingIntervalTimeout.Size = new System.Drawing.Size(120, 24);
			this.label_PingIntervalTimeout.TabIndex = 1;
			this.label_PingIntervalTimeout.Text = "Интервал пинга:";
			// 
			// label_PingHostName
			// 
			this.label_PingHostName.Location = new System.Drawing.Point(8, 16);
			this.label_PingHostName.Name = "label_PingHostName";
			this.label_PingHostName.Size = new System.Drawing.Size(120, 24);
			this.label_PingHostName.TabIndex = 0;
			this.label_PingHostName.Text = "Имя хоста:";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.connector_groupBox);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(488, 486);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Connector";
			// 
			// connector_groupBox
			// 
			this.connector_groupBox.Controls.Add(this.label1);
			this.connector_groupBox.Controls.Add(this.maxConnectionAttempt_numericUpDown);
			this.connector_groupBox.Controls.Add(this.switchedOn_checkBox);
			this.connector_groupBox.Controls.Add(this.powerResetEnabled_checkBox);
			this.connector_groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.connector_groupBox.Location = new System.Drawing.Point(0, 0);
			this.connector_groupBox.Name = "connector_groupBox";
			this.connector_groupBox.Size = new System.Drawing.Size(488, 486);
			this.connector_groupBox.TabIndex = 2;
			this.connector_groupBox.TabStop = false;
			this.connector_groupBox.Text = "Connector";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(238, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Максимальное число попыток подключения";
			// 
			// maxConnectionAttempt_numericUpDown
			// 
			this.maxConnectionAttempt_numericUpDown.Location = new System.Drawing.Point(8, 96);
			this.maxConnectionAttempt_numericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.maxConnectionAttempt_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.maxConnectionAttempt_numericUpDown.Name = "maxConnectionAttempt_numericUpDown";
			this.maxConnectionAttempt_numericUpDown.TabIndex = 2;
			this.maxConnectionAttempt_numericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// switchedOn_checkBox
			// 
			this.switchedOn_checkBox.Location = new System.Drawing.Point(8, 16);
			this.switchedOn_checkBox.Name = "switchedOn_checkBox";
			this.switchedOn_checkBox.Size = new System.Drawing.Size(208, 24);
			this.switchedOn_checkBox.TabIndex = 0;
			this.switchedOn_checkBox.Text = "switchedOn";
			// 
			// powerResetEnabled_checkBox
			// 
			this.powerResetEnabled_checkBox.Location = new System.Drawing.Point(8, 40);
			this.powerResetEnabled_checkBox.Name = "powerResetEnabled_checkBox";
			this.powerResetEnabled_checkBox.Size = new System.Drawing.Size(208, 24);
			this.powerResetEnabled_checkBox.TabIndex = 1;
			this.powerResetEnabled_checkBox.Text = "powerResetEnabled";
			this.powerResetEnabled_checkBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.powerResetEnabled_checkBox_MouseMove);
			// 
			// GprsConnectorConfiguratorInformer
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "GprsConnectorConfiguratorInformer";
			this.Size = new System.Drawing.Size(496, 512);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox_Ping.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.connector_groupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.maxConnectionAttempt_numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void powerResetEnabled_checkBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Сохранить на время настройки и редактирования презентера конфигурации
		/// </summary>
		private GprsConnectorConfiguratorClass configurator;

		private System.Windows.Forms.GroupBox groupBox_Ping;
		private System.Windows.Forms.Label label_PingHostName;
		private System.Windows.Forms.Label label_PingIntervalTimeout;
		private System.Windows.Forms.Label label_PingWaitingTimeout;
		private System.Windows.Forms.Label label_PingPacketSize;
		private System.Windows.Forms.Label label_PingFailedMaxNumber;
		private System.Windows.Forms.TextBox textBox_PingHostName;
		private System.Windows.Forms.TextBox textBox_PingIntervalTimeout;
		private System.Windows.Forms.TextBox textBox_PingWaitingTimeout;
		private System.Windows.Forms.TextBox textBox_PingPacketSize;
		private System.Windows.Forms.TextBox textBox_PingFailedMaxNumber;
		private TabPage tabPage3;
		private CheckBox switchedOn_checkBox;
		private CheckBox powerResetEnabled_checkBox;
		private GroupBox connector_groupBox;
		private Label label1;
		private ToolTip toolTip1;
		private NumericUpDown maxConnectionAttempt_numericUpDown;
	}
}
