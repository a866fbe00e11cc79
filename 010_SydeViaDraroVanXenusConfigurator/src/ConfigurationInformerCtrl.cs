/*
 * Displays the nominal table as a two-column details list of note code and face value. The node
 * constructor fills the list through DraroVanConfigurator.ReadNominals, and the parameterless one
 * leaves it empty so NominalsPage can fill and edit it.
 */
using System.Windows.Forms;
using System.Xml;

namespace SydeVia.DraroVan.XenusConfigurator
{
	/// <summary>
	/// Shows the bill acceptor's nominal table: note code and face value, read-only.
	/// </summary>
	public class ConfigurationInformerCtrl : UserControl
	{
		private ListView listView_Nominals;
		private Label label_Nominals;

		public ConfigurationInformerCtrl()
		{
			InitializeComponent();
		}

		public ConfigurationInformerCtrl(XmlNode configurationNode) : this()
		{
			new DraroVanConfigurator(configurationNode).ReadNominals(listView_Nominals);
		}

		/// <summary>
		/// The table, which the wizard's page edits.
		/// </summary>
		internal ListView Nominals
		{
			get { return listView_Nominals; }
		}

		private void InitializeComponent()
		{
			this.label_Nominals = new System.Windows.Forms.Label();
			this.listView_Nominals = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// label_Nominals
			// 
			this.label_Nominals.Location = new System.Drawing.Point(8, 8);
			this.label_Nominals.Name = "label_Nominals";
			this.label_Nominals.Size = new System.Drawing.Size(232, 16);
			this.label_Nominals.Text = "Принимаемые купюры:";
			// 
			// listView_Nominals
			// 
			this.listView_Nominals.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listView_Nominals.Columns.Add("Код купюры", 100, HorizontalAlignment.Left);
			this.listView_Nominals.Columns.Add("Номинал", 100, HorizontalAlignment.Left);
			this.listView_Nominals.FullRowSelect = true;
			this.listView_Nominals.GridLines = true;
			this.listView_Nominals.HideSelection = false;
			this.listView_Nominals.Location = new System.Drawing.Point(8, 28);
			this.listView_Nominals.Name = "listView_Nominals";
			this.listView_Nominals.Size = new System.Drawing.Size(344, 200);
			this.listView_Nominals.TabIndex = 0;
			this.listView_Nominals.View = System.Windows.Forms.View.Details;
			// 
			// ConfigurationInformerCtrl
			// 
			this.Controls.Add(this.listView_Nominals);
			this.Controls.Add(this.label_Nominals);
			this.Name = "ConfigurationInformerCtrl";
			this.Size = new System.Drawing.Size(360, 272);
			this.ResumeLayout(false);
		}
	}
}
