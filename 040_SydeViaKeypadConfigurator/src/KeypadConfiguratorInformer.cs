/*
 * Displays a keypad driver's settings and its key-to-value map, both read from an XML
 * configuration node, in a two-tab control whose fields cannot be edited. The constructor builds
 * the controls first. It then hands the port and baud-rate text boxes to a KeypadConfiguratorClass
 * as presenters and calls FeedPresentation. Last, it passes the KeyMap child, if there is one, to
 * ReadMapping, which shows each Bind pair in the list view and records it in a hashtable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.PluginInterface;
using SydeVia.Xenus.Configuration;

namespace SydeVia.KeypadConfigurator
{
	public class KeypadConfiguratorInformer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage_driver;
		private System.Windows.Forms.TabPage tabPage_mapping;
		private System.Windows.Forms.Label label_PortNumber;
		private System.Windows.Forms.Label label_BaudRate;
		private System.Windows.Forms.TextBox textBox_PortNumber;
		private System.Windows.Forms.TextBox textBox_BaudRate;
		private System.Windows.Forms.ColumnHeader columnHeader_key;
		private System.Windows.Forms.ColumnHeader columnHeader_Value;
		private System.Windows.Forms.ListView listView_KeyMap;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Maps integer key codes to integer values; ReadMapping fills it and uses it to reject a
		/// key code that repeats.
		/// </summary>
		Hashtable keyConvertationTable = new Hashtable();

		public KeypadConfiguratorInformer(XmlNode configurationNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			KeypadConfiguratorClass configurator = new KeypadConfiguratorClass(configurationNode);
			configurator.SetPresenter("PortNumber", new ControlPresenter(textBox_PortNumber));
			configurator.SetPresenter("BaudRate"  , new ControlPresenter(textBox_BaudRate));
			configurator.FeedPresentation();

			// SelectNodes with a bare name matches only direct children, so a KeyMap element
			// nested deeper is ignored.
			XmlNodeList nodes = configurationNode.SelectNodes("KeyMap");
			if(nodes.Count > 1)
			{
				throw new ArgumentException("Разрешено не более одного тега <KeyMap>.");
			}
			// With no KeyMap child the mapping tab stays empty.
			if(nodes.Count == 1)
			{
				ReadMapping(nodes.Item(0));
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage_driver = new System.Windows.Forms.TabPage();
			this.tabPage_mapping = new System.Windows.Forms.TabPage();
			this.label_PortNumber = new System.Windows.Forms.Label();
			this.label_BaudRate = new System.Windows.Forms.Label();
			this.textBox_PortNumber = new System.Windows.Forms.TextBox();
			this.textBox_BaudRate = new System.Windows.Forms.TextBox();
			this.listView_KeyMap = new System.Windows.Forms.ListView();
			this.columnHeader_key = new System.Windows.Forms.ColumnHeader();
			this.columnHeader_Value = new System.Windows.Forms.ColumnHeader();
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
			this.tabControl1.Size = new System.Drawing.Size(344, 312);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage_driver
			// 
			this.tabPage_driver.Controls.Add(this.textBox_BaudRate);
			this.tabPage_driver.Controls.Add(this.textBox_PortNumber);
			this.tabPage_driver.Controls.Add(this.label_BaudRate);
			this.tabPage_driver.Controls.Add(this.label_PortNumber);
			this.tabPage_driver.Location = new System.Drawing.Point(4, 22);
			this.tabPage_driver.Name = "tabPage_driver";
			this.tabPage_driver.Size = new System.Drawing.Size(336, 286);
			this.tabPage_driver.TabIndex = 0;
			this.tabPage_driver.Text = "Драйвер клавиатуры";
			// 
			// tabPage_mapping
			// 
			this.tabPage_mapping.Controls.Add(this.listView_KeyMap);
			this.tabPage_mapping.Location = new System.Drawing.Point(4, 22);
			this.tabPage_mapping.Name = "tabPage_mapping";
			this.tabPage_mapping.Size = new System.Drawing.Size(336, 286);
			this.tabPage_mapping.TabIndex = 1;
			this.tabPage_mapping.Text = "Маппинг";
			// 
			// label_PortNumber
			// 
			this.label_PortNumber.Location = new System.Drawing.Point(8, 16);
			this.label_PortNumber.Name = "label_PortNumber";
			this.label_PortNumber.TabIndex = 0;
			this.label_PortNumber.Text = "Номер порта:";
			// 
			// label_BaudRate
			// 
			this.label_BaudRate.Location = new System.Drawing.Point(8, 40);
			this.label_BaudRate.Name = "label_BaudRate";
			this.label_BaudRate.TabIndex = 1;
			this.label_BaudRate.Text = "Скорость:";
			// 
			// textBox_PortNumber
			// 
			this.textBox_PortNumber.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textBox_PortNumber.Location = new System.Drawing.Point(112, 16);
			this.textBox_PortNumber.Name = "textBox_PortNumber";
			this.textBox_PortNumber.ReadOnly = true;
			this.textBox_PortNumber.Size = new System.Drawing.Size(216, 20);
			this.textBox_PortNumber.TabIndex = 2;
			this.textBox_PortNumber.Text = "";
			// 
			// textBox_BaudRate
			// 
			this.textBox_BaudRate.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textBox_BaudRate.Location = new System.Drawing.Point(112, 40);
			this.textBox_BaudRate.Name = "textBox_BaudRate";
			this.textBox_BaudRate.ReadOnly = true;
			this.textBox_BaudRate.Size = new System.Drawing.Size(216, 20);
			this.textBox_BaudRate.TabIndex = 3;
			this.textBox_BaudRate.Text = "";
			// 
			// listView_KeyMap
			// 
			this.listView_KeyMap.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeader_key,
																							  this.columnHeader_Value});
			this.listView_KeyMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView_KeyMap.GridLines = true;
			this.listView_KeyMap.Location = new System.Drawing.Point(0, 0);
			this.listView_KeyMap.Name = "listView_KeyMap";
			this.listView_KeyMap.Size = new System.Drawing.Size(336, 286);
			this.listView_KeyMap.TabIndex = 0;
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
			// KeypadConfiguratorInformer
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "KeypadConfiguratorInformer";
			this.Size = new System.Drawing.Size(344, 312);
			this.tabControl1.ResumeLayout(false);
			this.tabPage_driver.ResumeLayout(false);
			this.tabPage_mapping.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		void ReadMapping(XmlNode nominalsNode)
		{
			XmlNodeList nodeList = nominalsNode.SelectNodes("Bind");

			foreach(XmlNode node in nodeList)
			{
				// Non-integer attribute text makes Convert.ToInt32 throw a FormatException, which
				// ends construction.
				int keyID = Convert.ToInt32(node.Attributes["key"].Value);
				int valueID = Convert.ToInt32(node.Attributes["value"].Value);

				// The check runs before the row is added, so rows for earlier Bind entries are
				// already in the list when a duplicate throws.
				if(keyConvertationTable.Contains(keyID))
				{
					throw new ArgumentException("Повторное определение кода '" + keyID + "'.");
				}

				ListViewItem item = new ListViewItem(keyID.ToString());
				item.SubItems.Add(valueID.ToString());
				listView_KeyMap.Items.Add(item);

				// For example, a Bind with key 5 and value 10 adds a row showing "5" and "10" and
				// stores the entry 5 to 10.
				keyConvertationTable[keyID] = valueID;
			}
		}
	}
}
