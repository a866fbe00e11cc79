/*
 * Wizard page that edits the bill acceptor's nominal table through a DraroVanConfigurator built
 * from the configuration node. On load it reads the table into the embedded
 * ConfigurationInformerCtrl's list. Add, Edit and Delete change that list through the
 * configurator, using NominalDlg for input. On page change it harvests the presentation and writes
 * the nominals back.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Wizard;

namespace SydeVia.DraroVan.XenusConfigurator
{
	/// <summary>
	/// The wizard's page: the nominal table with Add, Edit and Delete; finishing rewrites the
	/// Nominals element from the table.
	/// </summary>
	public class NominalsPage : WizardPage
	{
		private DraroVanConfigurator configurator;
		private ConfigurationInformerCtrl informer;
		private Button button_Add;
		private Button button_Edit;
		private Button button_Delete;

		public NominalsPage(XmlNode configurationNode)
		{
			InitializeComponent();
			configurator = new DraroVanConfigurator(configurationNode);
		}

		private ListView Nominals
		{
			get { return informer.Nominals; }
		}

		private void InitializeComponent()
		{
			this.informer = new ConfigurationInformerCtrl();
			this.button_Add = new System.Windows.Forms.Button();
			this.button_Edit = new System.Windows.Forms.Button();
			this.button_Delete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.informer.Location = new System.Drawing.Point(0, 0);
			this.informer.Name = "informer";
			this.informer.Size = new System.Drawing.Size(360, 236);
			this.button_Add.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Add.Location = new System.Drawing.Point(8, 240);
			this.button_Add.Name = "button_Add";
			this.button_Add.Size = new System.Drawing.Size(88, 23);
			this.button_Add.Text = "Добавить...";
			this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
			this.button_Edit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Edit.Location = new System.Drawing.Point(104, 240);
			this.button_Edit.Name = "button_Edit";
			this.button_Edit.Size = new System.Drawing.Size(88, 23);
			this.button_Edit.Text = "Изменить...";
			this.button_Edit.Click += new System.EventHandler(this.button_Edit_Click);
			this.button_Delete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_Delete.Location = new System.Drawing.Point(200, 240);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.Size = new System.Drawing.Size(88, 23);
			this.button_Delete.Text = "Удалить";
			this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
			this.Controls.Add(this.informer);
			this.Controls.Add(this.button_Add);
			this.Controls.Add(this.button_Edit);
			this.Controls.Add(this.button_Delete);
			this.Name = "NominalsPage";
			this.Size = new System.Drawing.Size(368, 272);
			this.Load += new System.EventHandler(this.NominalsPage_Load);
			this.PageChange += new SydeVia.Xenus.Wizard.WizardPage.PageChangeHandler(this.NominalsPage_PageChange);
			this.ResumeLayout(false);
		}

		private void NominalsPage_Load(object sender, EventArgs e)
		{
			// The cast requires the page to be hosted in a WizardForm.
			WizardForm wizard = (WizardForm)this.FindForm();
			wizard.CancelEnabled = true;
			wizard.IsFinalPage = true;
			try
			{
				configurator.ReadNominals(Nominals);
				configurator.FeedPresentation();
				// Next is enabled only after reading succeeds, so a load error shows a message and
				// leaves it disabled.
				wizard.NextEnabled = true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(wizard, exc.Message, "Ошибка загрузки настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private bool NominalsPage_PageChange()
		{
			try
			{
				// The presentation is harvested before the nominals are updated; on any exception
				// the message is shown and false goes back to the wizard.
				configurator.HarvestPresentation();
				configurator.UpdateNominals();
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(this.FindForm(), exc.Message, "Ошибка сохранения настроек", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		private void button_Add_Click(object sender, EventArgs e)
		{
			NominalDlg dialog = new NominalDlg();
			if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				configurator.AddNominal(dialog.NominalId, dialog.NominalValue, Nominals);
			}
		}

		private void button_Edit_Click(object sender, EventArgs e)
		{
			// Edit and Delete act only on the first selected item and do nothing when nothing is
			// selected.
			if (Nominals.SelectedItems.Count == 0)
				return;
			ListViewItem item = Nominals.SelectedItems[0];
			NominalDlg dialog = new NominalDlg();
			// Column 0 holds the note code and column 1 the face value; Convert.ToInt32 throws if
			// either cell is not an integer.
			dialog.NominalId = Convert.ToInt32(item.SubItems[0].Text);
			dialog.NominalValue = Convert.ToInt32(item.SubItems[1].Text);
			if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				// The selected item is passed along so the configurator replaces that row rather
				// than adding a new one.
				configurator.ReplaceNominal(dialog.NominalId, dialog.NominalValue, item, Nominals);
			}
		}

		private void button_Delete_Click(object sender, EventArgs e)
		{
			if (Nominals.SelectedItems.Count == 0)
				return;
			if (MessageBox.Show(this.FindForm(), "Удалить выбранный номинал?", "Подтверждение", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				configurator.RemoveNominal(Nominals.SelectedItems[0], Nominals);
			}
		}
	}
}
