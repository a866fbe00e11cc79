/*
 * Lets a user view and edit a cross-board switcher's settings, stored in an XML node, through
 * WinForms controls. InitPresentation builds the configurator from the node, binds each control to
 * a setting key, loads the rele nodes and fills the rele index list. FeedPresentation then pushes
 * the values into the controls, and HarvestPresentation reads them back, including the rele
 * currently shown. Choosing an index shows that rele's interval and device names. The add, delete
 * and change buttons edit the device list in both the rele and the list box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SydeVia.Xenus.Configuration;
using System.Xml;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
	/// <summary>
	/// Конфигуратор коммутатора
	/// </summary>
	public class CrossBoardSwitcherConfiguratorInformer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label_ComportNumber;
		private CheckBox checkBox_Available;
		private GroupBox groupBox_Rele;
		private ComboBox comboBox_Rele;
		private Label label_Index;
		private Label label_Interval;
		private TextBox textBox_Interval;
		private ListBox listBox_Devices;
		private Button button_Add;
		private Button button_Delete;
		private Button button_Change;
		/// <summary>
		/// Backing field for ReadOnly; set it through the property so that the enabled and
		/// read-only states of the controls follow.
		/// </summary>
		private bool isReadOnly;
		private TextBox textBox_ComportNumber;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private GroupBox groupBox_watchDog;
		private CheckBox checkBox_Enabled;
		private Label label_WaitingTime;
		private TextBox textBox_WaitingTime;
		private Label label_StartupTime;
		private TextBox textBox_StartupTime;
		private CheckBox checkBox_AutostartEnabled;
		private Label label_ResetMode;
		private TextBox textBox_ResetMode;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Конфигурация
		/// </summary>
		private CrossBoardSwitcherConfiguratorClass configurator = null;

		/// <summary>
		/// Текущее выбранное реле
		/// </summary>
		private CrossBoardSwitcherConfiguratorClass.Rele currentRele = null;

		/// <summary>
		/// Инициализация данных
		/// </summary>
		public CrossBoardSwitcherConfiguratorInformer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This constructor never creates the configurator, so InitPresentation must run before
			// FeedPresentation or HarvestPresentation, which otherwise dereference null.
			ReadOnly = true;
		}

		/// <summary>
		/// Инициализация данных
		/// </summary>
		/// <param name="configurationNode">
		/// Узел, содержащий конфигурацию устройства
		/// </param>
		public CrossBoardSwitcherConfiguratorInformer(XmlNode configurationNode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The configurator built here is what FeedPresentation reads, so this order is
			// required.
			InitPresentation (configurationNode);
			FeedPresentation ();
			// Set last, so the controls start locked until a caller sets ReadOnly to false.
			ReadOnly = true;
		}

		/// <summary>
		/// Инициализация данных
		/// </summary>
		/// <param name="configurationNode">
		/// Узел XML, содержащий конфигурацию устройства
		/// </param>
		public void InitPresentation (XmlNode configurationNode)
		{
			configurator = new CrossBoardSwitcherConfiguratorClass (configurationNode);

			//логика "доступен"
			configurator.SetPresenter ("available", new CheckBoxPresenter (checkBox_Available));

			//логика "номер порта"
			configurator.SetPresenter ("ComportNumber", new ControlPresenter (textBox_ComportNumber));
			
			//логика "WatchDog/enabled"
			configurator.SetPresenter ("WatchDog.enabled", new CheckBoxPresenter (this.checkBox_Enabled));
			//end логика "WatchDog/enabled"
			//логика "WatchDog/WaitingTime"
			configurator.SetPresenter ("WatchDog/WaitingTime", new ControlPresenter (this.textBox_WaitingTime));
			//end логика "WatchDog/WaitingTime"
			//логика "WatchDog/StartupTime"
			configurator.SetPresenter ("WatchDog/StartupTime", new ControlPresenter (this.textBox_StartupTime));
			//end логика "WatchDog/StartupTime"
			//логика "WatchDog/AutostartEnabled"
			configurator.SetPresenter ("WatchDog/AutostartEnabled", new CheckBoxPresenter (this.checkBox_AutostartEnabled));
			//end логика "WatchDog/AutostartEnabled"
			//логика "WatchDog/ResetMode"
			configurator.SetPresenter ("WatchDog/ResetMode", new ControlPresenter (this.textBox_ResetMode));
			//end логика "WatchDog/ResetMode"



			XmlNodeList rels = configurationNode.SelectNodes (
				CrossBoardSwitcherConfiguratorClass.ReleNodeName);
			// Each node matching ReleNodeName is handed to the configurator; if there are none, no
			// reles are added here.
			foreach (XmlNode rele in rels)
			{
				configurator.AddRele (rele);
			}

			// Установка списка индексов реле в выпадающий список
			comboBox_Rele.Items.AddRange (CrossBoardSwitcherConfiguratorClass.ReleIndexes);

		}

		/// <summary>
		/// Доступность данных для записи / чтения
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return isReadOnly;
			}
			set
			{
				// comboBox_Rele and listBox_Devices are not touched, so reles can still be
				// selected and viewed while the control is read-only.
				isReadOnly = value;
				checkBox_Available.Enabled = !isReadOnly;

				this.textBox_ComportNumber.ReadOnly = isReadOnly;
				this.button_Add.Enabled = !isReadOnly;
				this.button_Delete.Enabled = !isReadOnly;
				this.button_Change.Enabled = !isReadOnly;
				this.textBox_Interval.ReadOnly = isReadOnly;
				// Disabling the group box disables all of its watchdog child controls together.
				this.groupBox_watchDog.Enabled = !isReadOnly;
			}

		}


		/// <summary>
		/// Отобразить данные
		/// </summary>
		public void FeedPresentation ()
		{
			configurator.FeedPresentation ();
		}


		/// <summary>
		/// Забрать данные
		/// </summary>
		public void HarvestPresentation ()
		{
			// The rele that is currently shown is harvested by a separate call after the bound
			// controls.
			configurator.HarvestPresentation ();
			// Забрать данные о текущем реле
			configurator.HarvestRelePresentation ();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.groupBox_watchDog = new System.Windows.Forms.GroupBox();
			this.textBox_ResetMode = new System.Windows.Forms.TextBox();
			this.label_ResetMode = new System.Windows.Forms.Label();
			this.checkBox_AutostartEnabled = new System.Windows.Forms.CheckBox();
			this.textBox_StartupTime = new System.Windows.Forms.TextBox();
			this.label_StartupTime = new System.Windows.Forms.Label();
			this.textBox_WaitingTime = new System.Windows.Forms.TextBox();
			this.label_WaitingTime = new System.Windows.Forms.Label();
			this.checkBox_Enabled = new System.Windows.Forms.CheckBox();
			this.groupBox_Rele.SuspendLayout();
			this.groupBox_watchDog.SuspendLayout();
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
			this.groupBox_Rele.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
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
			// 
			// textBox_Interval
			// 
			this.textBox_Interval.Location = new System.Drawing.Point(256, 16);
			this.textBox_Interval.Name = "textBox_Interval";
			this.textBox_Interval.Size = new System.Drawing.Size(120, 20);
			this.textBox_Interval.TabIndex = 3;
			this.textBox_Interval.Text = "";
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
			// groupBox_watchDog
			// 
			this.groupBox_watchDog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox_watchDog.Controls.Add(this.textBox_ResetMode);
			this.groupBox_watchDog.Controls.Add(this.label_ResetMode);
			this.groupBox_watchDog.Controls.Add(this.checkBox_AutostartEnabled);
			this.groupBox_watchDog.Controls.Add(this.textBox_StartupTime);
			this.groupBox_watchDog.Controls.Add(this.label_StartupTime);
			this.groupBox_watchDog.Controls.Add(this.textBox_WaitingTime);
			this.groupBox_watchDog.Controls.Add(this.label_WaitingTime);
			this.groupBox_watchDog.Controls.Add(this.checkBox_Enabled);
			this.groupBox_watchDog.Location = new System.Drawing.Point(0, 216);
			this.groupBox_watchDog.Name = "groupBox_watchDog";
			this.groupBox_watchDog.Size = new System.Drawing.Size(384, 160);
			this.groupBox_watchDog.TabIndex = 4;
			this.groupBox_watchDog.TabStop = false;
			this.groupBox_watchDog.Text = "WatchDog";
			// 
			// textBox_ResetMode
			// 
			this.textBox_ResetMode.Location = new System.Drawing.Point(144, 120);
			this.textBox_ResetMode.Name = "textBox_ResetMode";
			this.textBox_ResetMode.Size = new System.Drawing.Size(232, 20);
			this.textBox_ResetMode.TabIndex = 7;
			this.textBox_ResetMode.Text = "";
			// 
			// label_ResetMode
			// 
			this.label_ResetMode.Location = new System.Drawing.Point(8, 120);
			this.label_ResetMode.Name = "label_ResetMode";
			this.label_ResetMode.Size = new System.Drawing.Size(128, 23);
			this.label_ResetMode.TabIndex = 6;
			this.label_ResetMode.Text = "Режим перезапуска";
			// 
			// checkBox_AutostartEnabled
			// 
			this.checkBox_AutostartEnabled.Location = new System.Drawing.Point(8, 96);
			this.checkBox_AutostartEnabled.Name = "checkBox_AutostartEnabled";
			this.checkBox_AutostartEnabled.TabIndex = 5;
			this.checkBox_AutostartEnabled.Text = "Авто-старт";
			// 
			// textBox_StartupTime
			// 
			this.textBox_StartupTime.Location = new System.Drawing.Point(144, 72);
			this.textBox_StartupTime.Name = "textBox_StartupTime";
			this.textBox_StartupTime.Size = new System.Drawing.Size(232, 20);
			this.textBox_StartupTime.TabIndex = 4;
			this.textBox_StartupTime.Text = "";
			// 
			// label_StartupTime
			// 
			this.label_StartupTime.Location = new System.Drawing.Point(8, 72);
			this.label_StartupTime.Name = "label_StartupTime";
			this.label_StartupTime.Size = new System.Drawing.Size(128, 23);
			this.label_StartupTime.TabIndex = 3;
			this.label_StartupTime.Text = "Время старта: ";
			// 
			// textBox_WaitingTime
			// 
			this.textBox_WaitingTime.Location = new System.Drawing.Point(144, 48);
			this.textBox_WaitingTime.Name = "textBox_WaitingTime";
			this.textBox_WaitingTime.Size = new System.Drawing.Size(232, 20);
			this.textBox_WaitingTime.TabIndex = 2;
			this.textBox_WaitingTime.Text = "";
			// 
			// label_WaitingTime
			// 
			this.label_WaitingTime.Location = new System.Drawing.Point(8, 48);
			this.label_WaitingTime.Name = "label_WaitingTime";
			this.label_WaitingTime.Size = new System.Drawing.Size(128, 23);
			this.label_WaitingTime.TabIndex = 1;
			this.label_WaitingTime.Text = "Время ожидания:";
			// 
			// checkBox_Enabled
			// 
			this.checkBox_Enabled.Location = new System.Drawing.Point(8, 16);
			this.checkBox_Enabled.Name = "checkBox_Enabled";
			this.checkBox_Enabled.TabIndex = 0;
			this.checkBox_Enabled.Text = "Включен";
			// 
			// CrossBoardSwitcherConfiguratorInformer
			// 
			this.Controls.Add(this.groupBox_watchDog);
			this.Controls.Add(this.groupBox_Rele);
			this.Controls.Add(this.textBox_ComportNumber);
			this.Controls.Add(this.label_ComportNumber);
			this.Controls.Add(this.checkBox_Available);
			this.Name = "CrossBoardSwitcherConfiguratorInformer";
			this.Size = new System.Drawing.Size(392, 384);
			this.groupBox_Rele.ResumeLayout(false);
			this.groupBox_watchDog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Выбрано новое реле
		/// </summary>
		private void comboBox_Rele_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Text is used instead of SelectedItem, so typed text also arrives here;
			// IsAllowedIndex then rejects any index not in the list.
			string releIndex = comboBox_Rele.Text;
			// The interval box still shows the previous rele, so its value is written back before
			// switching. Empty, non-numeric or out-of-range text is not written, and that rele
			// keeps its interval.
			int interval;
			if (currentRele != null && Int32.TryParse (textBox_Interval.Text, out interval))
			{
				currentRele.Interval = interval;
			}
			// If the index is rejected, the previous rele and its display stay current, though its
			// interval has already been written back above.
			if (configurator.IsAllowedIndex (releIndex))
			{
				currentRele = configurator [releIndex];
				textBox_Interval.Text = currentRele.Interval.ToString ();
				// The device list is rebuilt from the new rele, so names of the previous rele
				// never remain.
				listBox_Devices.Items.Clear ();
				listBox_Devices.BeginUpdate ();
				foreach (string deviceName in currentRele.Devices)
				{
					listBox_Devices.Items.Add (deviceName);
				}
				listBox_Devices.EndUpdate ();
			}
		}

		/// <summary>
		/// Удаление имени устройства
		/// </summary>
		private void button_Delete_Click(object sender, System.EventArgs e)
		{
			// Nothing can be added or removed until an index has been chosen in the combo box.
			if (currentRele == null)
			{
				return;
			}
			// SelectedItem is null when nothing is selected, and casting null to string is
			// allowed, so the check below covers it.
			string deviceName = (string) listBox_Devices.SelectedItem;
			if (deviceName != null && deviceName != string.Empty)
			{
				currentRele.RemoveDevice (deviceName);
				listBox_Devices.Items.Remove (deviceName);
			}
		}

		/// <summary>
		/// Добавление имени устройства
		/// </summary>
		private void button_Add_Click(object sender, System.EventArgs e)
		{
			if (currentRele == null)
			{
				return;
			}
			// The name is taken exactly as typed or picked in the dialog, with no check against
			// its list or for duplicates.
			NameQuery query = new NameQuery ();
			query.ShowDialog ();
			if (query.DialogResult == DialogResult.OK)
			{
				string deviceName = query.DeviceName;
				currentRele.AddDevice (deviceName);
				listBox_Devices.Items.Add (deviceName);
			}
		}

		/// <summary>
		/// Изменение имени устройства
		/// </summary>
		private void button_Change_Click(object sender, System.EventArgs e)
		{
			// The list box is filled only after a rele is chosen, so a selected item here means
			// currentRele is already set.
			string deviceName = (string) listBox_Devices.SelectedItem;
			if (deviceName != null && deviceName != string.Empty)
			{
				NameQuery query = new NameQuery ();
				query.DeviceName = deviceName;
				query.ShowDialog ();
				if (query.DialogResult == DialogResult.OK)
				{
					string newName = query.DeviceName;
					currentRele.RenameDevice (deviceName, newName);
					// Removing and re-adding moves the renamed entry to the end of the list.
					listBox_Devices.Items.Remove (deviceName);
					listBox_Devices.Items.Add (newName);
				}
			}
		}

		/// <summary>
		/// Контроль интервала
		/// </summary>
		private void textBox_Interval_Validated(object sender, System.EventArgs e)
		{
			// Runs when focus leaves the box, with the same rule as the combo handler: for
			// example, "250" stores 250, while "abc" or empty text leaves the interval unchanged.
			int interval;
			if (currentRele != null && Int32.TryParse (textBox_Interval.Text, out interval))
			{
				currentRele.Interval = interval;
			}
		}
	}
}
