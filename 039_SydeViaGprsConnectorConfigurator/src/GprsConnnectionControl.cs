/*
 * Edits the list of GPRS connections and the fields of the one selected connection, keeping the
 * list, the shown connection and the configurator in step. Whenever the selection moves, the
 * fields of the connection shown so far are written back to the configurator before the next one
 * is loaded into them, so edits are not lost. currentName and readOnly together decide, through
 * UpdateControls, which buttons and fields can be used. The configurator has to be set before the
 * list is filled or a button is used. NameQuery is the modal dialog that asks for a name when
 * adding or renaming.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.GprsConnectorConfigurator
{
	/// <summary>
	/// Список коннекций GPRS-коннектора и поля выбранной коннекции. Поля заполняются и читаются
	/// через GprsConnectorConfiguratorClass.Connection; добавление, переименование и удаление
	/// идут через конфигуратор, который сообщает имена обратно в список.
	/// </summary>
	public class GprsConnnectionControl : UserControl
	{
		/// <summary>
		/// Not null-checked anywhere: ShowConnection, HarvestCurrentPresentation and the button
		/// handlers call it directly.
		/// </summary>
		private GprsConnectorConfiguratorClass configurator;
		// Имя коннекции, показанной в полях (null - ни одной).
		private string currentName;
		/// <summary>
		/// When true, nothing is written back to the configurator and every button and field is
		/// locked.
		/// </summary>
		private bool readOnly;

		private GroupBox groupBox_Connections;
		private ListBox listBox_Connections;
		private Button button_Add;
		private Button button_Rename;
		private Button button_Delete;
		private GroupBox groupBox_Connection;
		private TextBox textBox_EntryName;
		private TextBox textBox_UserName;
		private TextBox textBox_Password;
		private TextBox textBox_PhoneNumber;
		private TextBox textBox_InitCommand;
		private TextBox textBox_PIN;
		private TextBox textBox_ModemComPortNumber;
		private CheckBox checkBox_ManualIP;
		private TextBox textBox_IPAddress;
		private TextBox textBox_DNSAddress;
		private TextBox textBox_DNSAlternateAddress;

		public GprsConnnectionControl()
		{
			InitializeComponent();
			// Runs with currentName null and readOnly false, so only Add is enabled and the fields
			// stay read-only.
			UpdateControls();
		}

		/// <summary>
		/// Конфигуратор, чьи коннекции показывает список (задаётся SetConnnectionsPresenter).
		/// </summary>
		internal GprsConnectorConfiguratorClass Configurator
		{
			set { configurator = value; }
		}

		#region Поля выбранной коннекции
		public string EntryName
		{
			get { return textBox_EntryName.Text; }
			set { textBox_EntryName.Text = value; }
		}

		public string UserName
		{
			get { return textBox_UserName.Text; }
			set { textBox_UserName.Text = value; }
		}

		public string Password
		{
			get { return textBox_Password.Text; }
			set { textBox_Password.Text = value; }
		}

		public string PhoneNumber
		{
			get { return textBox_PhoneNumber.Text; }
			set { textBox_PhoneNumber.Text = value; }
		}

		public string InitCommand
		{
			get { return textBox_InitCommand.Text; }
			set { textBox_InitCommand.Text = value; }
		}

		public string PIN
		{
			get { return textBox_PIN.Text; }
			set { textBox_PIN.Text = value; }
		}

		public string ModemComPortNumber
		{
			get { return textBox_ModemComPortNumber.Text; }
			set { textBox_ModemComPortNumber.Text = value; }
		}

		public string IPAddress
		{
			get { return textBox_IPAddress.Text; }
			set { textBox_IPAddress.Text = value; }
		}

		public string DNSAddress
		{
			get { return textBox_DNSAddress.Text; }
			set { textBox_DNSAddress.Text = value; }
		}

		public string DNSAlternateAddress
		{
			get { return textBox_DNSAlternateAddress.Text; }
			set { textBox_DNSAlternateAddress.Text = value; }
		}

		/// <summary>
		/// Ручные настройки IP включены.
		/// </summary>
		public bool IsManualIPSettings
		{
			get { return checkBox_ManualIP.Checked; }
		}
		#endregion

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				UpdateControls();
			}
		}

		#region Список коннекций
		/// <summary>
		/// Начало заполнения списка: список очищается до прихода имён.
		/// </summary>
		public void BeginListUpdate()
		{
			// Reset so that reselecting an item with the same name after the refill still passes
			// the guard in the selection handler and shows it. It also keeps the old fields from
			// being harvested into the refilled configuration.
			currentName = null;
			listBox_Connections.BeginUpdate();
			// Clearing the items also clears the selection, so SelectFirst will select the first
			// item again.
			listBox_Connections.Items.Clear();
		}

		/// <summary>
		/// Конец заполнения списка: показывается первая коннекция.
		/// </summary>
		public void EndListUpdate()
		{
			listBox_Connections.EndUpdate();
			SelectFirst();
		}

		public void AddConnection(string name)
		{
			listBox_Connections.Items.Add(name);
		}

		public void RemoveConnection(string name)
		{
			// Forgetting the name stops the next selection change from harvesting into a
			// connection that no longer exists.
			if (name == currentName)
				currentName = null;
			listBox_Connections.Items.Remove(name);
			SelectFirst();
		}

		/// <summary>
		/// Перенести поля показанной коннекции в конфигурацию.
		/// </summary>
		public void HarvestCurrentPresentation()
		{
			// With nothing shown there is nowhere to write to, and a read-only view must never
			// change the configuration.
			if (currentName != null && !readOnly)
				configurator.GetConnection(currentName).HarvestPresentation(this);
		}
		#endregion

		private void SelectFirst()
		{
			// Setting SelectedIndex raises SelectedIndexChanged, which shows that connection. If
			// an item is still selected, nothing changes.
			if (listBox_Connections.SelectedIndex < 0 && listBox_Connections.Items.Count > 0)
				listBox_Connections.SelectedIndex = 0;
			else if (listBox_Connections.Items.Count == 0)
				ShowConnection(null);
		}

		private void ShowConnection(string name)
		{
			currentName = name;
			// A name the configurator does not know gives null and is treated like no selection:
			// the fields are cleared.
			GprsConnectorConfiguratorClass.Connection connection = name == null ? null : configurator.GetConnection(name);
			if (connection != null)
			{
				connection.FeedPresentation(this);
				// A connection counts as having manual IP settings exactly when its IP_Settings is
				// not null.
				checkBox_ManualIP.Checked = connection.IP_Settings != null;
			}
			else
			{
				// This reaches every field, because AddField puts each text box into
				// groupBox_Connection. The entry name is cleared too.
				foreach (Control field in groupBox_Connection.Controls)
					if (field is TextBox)
						field.Text = string.Empty;
				checkBox_ManualIP.Checked = false;
			}
			UpdateControls();
		}

		private void UpdateControls()
		{
			bool selected = currentName != null;
			button_Add.Enabled = !readOnly;
			button_Rename.Enabled = !readOnly && selected;
			button_Delete.Enabled = !readOnly && selected;
			// The entry name stays read-only at all times; it is changed only through the Rename
			// button.
			foreach (Control field in groupBox_Connection.Controls)
				if (field is TextBox && field != textBox_EntryName)
					((TextBox)field).ReadOnly = readOnly || !selected;
			checkBox_ManualIP.Enabled = !readOnly && selected;
			// The IP fields follow only the check box, while their ReadOnly flag comes from the
			// loop above.
			textBox_IPAddress.Enabled = checkBox_ManualIP.Checked;
			textBox_DNSAddress.Enabled = checkBox_ManualIP.Checked;
			textBox_DNSAlternateAddress.Enabled = checkBox_ManualIP.Checked;
		}

		private void listBox_Connections_SelectedIndexChanged(object sender, EventArgs e)
		{
			string name = (string)listBox_Connections.SelectedItem;
			// The selection becomes null when it is cleared. The same name means the fields
			// already show that connection, so harvesting is skipped.
			if (name == currentName || name == null)
				return;
			// Writes back the connection that is still shown before ShowConnection overwrites the
			// fields.
			HarvestCurrentPresentation();
			ShowConnection(name);
		}

		private void checkBox_ManualIP_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void button_Add_Click(object sender, EventArgs e)
		{
			// A cancelled dialog or a blank name gives null, and the dialog trims the name it
			// returns.
			string name = NameQuery.Ask(FindForm(), "Новая коннекция", string.Empty);
			if (name == null)
				return;
			try
			{
				// Saves the shown connection's edits before the selection moves to the new one.
				HarvestCurrentPresentation();
				// Дубликат имени конфигуратор отвергает с сообщением.
				configurator.AddNewConnection(name);
				// Works only if the configurator has already put the name into the list through
				// AddConnection; selecting it then shows it.
				listBox_Connections.SelectedItem = name;
			}
			catch (ArgumentException exception)
			{
				MessageBox.Show(FindForm(), exception.Message, "Ошибка добавления коннекции",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void button_Rename_Click(object sender, EventArgs e)
		{
			string name = NameQuery.Ask(FindForm(), "Переименование коннекции", currentName);
			if (name == null || name == currentName)
				return;
			// Harvested under the old name, because the configurator is asked to rename only
			// afterwards.
			HarvestCurrentPresentation();
			// Конфигуратор не переименовывает, если имя занято.
			if (configurator.RenameConnection(currentName, name).EntryName != name)
			{
				MessageBox.Show(FindForm(), "Коннекция с именем '" + name + "' уже существует",
					"Ошибка переименования коннекции", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			int index = listBox_Connections.SelectedIndex;
			// Set before the item is replaced: if that raises SelectedIndexChanged, the handler
			// sees the same name and returns without harvesting or reloading.
			currentName = name;
			EntryName = name;
			listBox_Connections.Items[index] = name;
		}

		private void button_Delete_Click(object sender, EventArgs e)
		{
			// The list and the fields are updated here only through RemoveConnection, which the
			// configurator is expected to call back.
			configurator.RemoveConnection(currentName);
		}

		#region Component Designer generated code
		/// <summary>
		/// Lays out one caption and text box pair at the given height, e.g. top 20 puts the label
		/// at y 23 and the text box at x 164, y 20.
		/// </summary>
		private TextBox AddField(string caption, int top)
		{
			Label label = new Label();
			label.Location = new Point(8, top + 3);
			label.Size = new Size(156, 20);
			label.Text = caption;
			TextBox textBox = new TextBox();
			textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBox.Location = new Point(164, top);
			textBox.Size = new Size(128, 20);
			groupBox_Connection.Controls.Add(label);
			groupBox_Connection.Controls.Add(textBox);
			return textBox;
		}

		private void InitializeComponent()
		{
			this.groupBox_Connections = new GroupBox();
			this.listBox_Connections = new ListBox();
			this.button_Add = new Button();
			this.button_Rename = new Button();
			this.button_Delete = new Button();
			this.groupBox_Connection = new GroupBox();
			this.checkBox_ManualIP = new CheckBox();
			this.SuspendLayout();
			// 
			// groupBox_Connections
			// 
			this.groupBox_Connections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.groupBox_Connections.Controls.Add(this.listBox_Connections);
			this.groupBox_Connections.Controls.Add(this.button_Add);
			this.groupBox_Connections.Controls.Add(this.button_Rename);
			this.groupBox_Connections.Controls.Add(this.button_Delete);
			this.groupBox_Connections.Location = new Point(8, 8);
			this.groupBox_Connections.Name = "groupBox_Connections";
			this.groupBox_Connections.Size = new Size(168, 470);
			this.groupBox_Connections.Text = "Коннекции";
			this.listBox_Connections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBox_Connections.IntegralHeight = false;
			this.listBox_Connections.Location = new Point(8, 20);
			this.listBox_Connections.Name = "listBox_Connections";
			this.listBox_Connections.Size = new Size(152, 346);
			this.listBox_Connections.SelectedIndexChanged += new EventHandler(this.listBox_Connections_SelectedIndexChanged);
			this.button_Add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button_Add.Location = new Point(8, 374);
			this.button_Add.Name = "button_Add";
			this.button_Add.Size = new Size(152, 24);
			this.button_Add.Text = "Добавить...";
			this.button_Add.Click += new EventHandler(this.button_Add_Click);
			this.button_Rename.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button_Rename.Location = new Point(8, 406);
			this.button_Rename.Name = "button_Rename";
			this.button_Rename.Size = new Size(152, 24);
			this.button_Rename.Text = "Переименовать...";
			this.button_Rename.Click += new EventHandler(this.button_Rename_Click);
			this.button_Delete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button_Delete.Location = new Point(8, 438);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.Size = new Size(152, 24);
			this.button_Delete.Text = "Удалить";
			this.button_Delete.Click += new EventHandler(this.button_Delete_Click);
			// 
			// groupBox_Connection
			// 
			this.groupBox_Connection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox_Connection.Location = new Point(184, 8);
			this.groupBox_Connection.Name = "groupBox_Connection";
			this.groupBox_Connection.Size = new Size(300, 470);
			this.groupBox_Connection.Text = "Параметры коннекции";
			this.textBox_EntryName = AddField("Имя коннекции:", 20);
			this.textBox_EntryName.Name = "textBox_EntryName";
			this.textBox_EntryName.ReadOnly = true;
			this.textBox_UserName = AddField("Имя пользователя:", 46);
			this.textBox_UserName.Name = "textBox_UserName";
			this.textBox_Password = AddField("Пароль:", 72);
			this.textBox_Password.Name = "textBox_Password";
			this.textBox_Password.PasswordChar = '*';
			this.textBox_PhoneNumber = AddField("Номер телефона:", 98);
			this.textBox_PhoneNumber.Name = "textBox_PhoneNumber";
			this.textBox_InitCommand = AddField("Команда инициализации:", 124);
			this.textBox_InitCommand.Name = "textBox_InitCommand";
			this.textBox_PIN = AddField("PIN SIM-карты:", 150);
			this.textBox_PIN.Name = "textBox_PIN";
			this.textBox_ModemComPortNumber = AddField("COM-порт модема:", 176);
			this.textBox_ModemComPortNumber.Name = "textBox_ModemComPortNumber";
			this.checkBox_ManualIP.Location = new Point(8, 208);
			this.checkBox_ManualIP.Name = "checkBox_ManualIP";
			this.checkBox_ManualIP.Size = new Size(280, 24);
			this.checkBox_ManualIP.Text = "Ручные настройки IP";
			this.checkBox_ManualIP.CheckedChanged += new EventHandler(this.checkBox_ManualIP_CheckedChanged);
			this.groupBox_Connection.Controls.Add(this.checkBox_ManualIP);
			this.textBox_IPAddress = AddField("IP-адрес:", 238);
			this.textBox_IPAddress.Name = "textBox_IPAddress";
			this.textBox_DNSAddress = AddField("Адрес DNS:", 264);
			this.textBox_DNSAddress.Name = "textBox_DNSAddress";
			this.textBox_DNSAlternateAddress = AddField("Альтернативный DNS:", 290);
			this.textBox_DNSAlternateAddress.Name = "textBox_DNSAlternateAddress";
			// 
			// GprsConnnectionControl
			// 
			this.Controls.Add(this.groupBox_Connections);
			this.Controls.Add(this.groupBox_Connection);
			this.Name = "GprsConnnectionControl";
			this.Size = new Size(488, 486);
			this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// Запрос имени коннекции.
	/// </summary>
	public class NameQuery : Form
	{
		private TextBox textBox_Name;
		private Button button_ok;
		private Button button_cancel;

		public NameQuery(string caption, string name)
		{
			textBox_Name = new TextBox();
			button_ok = new Button();
			button_cancel = new Button();
			textBox_Name.Location = new Point(8, 10);
			textBox_Name.Name = "textBox_Name";
			textBox_Name.Size = new Size(184, 20);
			textBox_Name.Text = name;
			button_ok.DialogResult = DialogResult.OK;
			button_ok.Location = new Point(200, 8);
			button_ok.Text = "OK";
			button_cancel.DialogResult = DialogResult.Cancel;
			button_cancel.Location = new Point(200, 40);
			button_cancel.Text = "Отмена";
			AcceptButton = button_ok;
			CancelButton = button_cancel;
			ClientSize = new Size(284, 72);
			Controls.Add(textBox_Name);
			Controls.Add(button_ok);
			Controls.Add(button_cancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = caption;
		}

		/// <summary>
		/// Введённое имя, или null при отказе или пустом имени.
		/// </summary>
		public static string Ask(IWin32Window owner, string caption, string name)
		{
			using (NameQuery query = new NameQuery(caption, name))
			{
				// Example: "  GPRS1 " is returned as "GPRS1", while "   " counts as cancelled.
				if (query.ShowDialog(owner) != DialogResult.OK || query.textBox_Name.Text.Trim().Length == 0)
					return null;
				return query.textBox_Name.Text.Trim();
			}
		}
	}
}
