/*
 * Shows one labelled ValidatingTextBox per entry of Captions, bound by index to the option at the
 * same position in GeneralConfigurator.OptionNames, so both arrays must keep the same order and
 * length. InitPresentation builds the configurator over the node and registers the presenters;
 * FeedPresentation and HarvestPresentation need it to have run first.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Configuration;

namespace SydeVia.Xenus.GeneralConfigurationPlugin
{
	/// <summary>
	/// Shows the general settings, one text box an option; read-only unless a wizard page
	/// hosting it turns ReadOnly off.
	/// </summary>
	public class GeneralConfigurationInformer : UserControl
	{
		private static readonly string[] Captions = new string[]
		{
			"Наименование фирмы:", "ИНН фирмы:", "Адрес фирмы:", "Телефон фирмы:", "Сайт фирмы:",
			"Номер терминала:", "Адрес терминала:", "Процесс интерфейса:", "Емкость кассеты:"
		};

		private ValidatingTextBox[] textBoxes = new ValidatingTextBox[Captions.Length];
		private GeneralConfigurator configurator;

		public GeneralConfigurationInformer()
		{
			InitializeComponent();
			ReadOnly = true;
		}

		public GeneralConfigurationInformer(XmlNode configurationNode) : this()
		{
			InitPresentation(configurationNode);
			FeedPresentation();
		}

		public void InitPresentation(XmlNode configurationNode)
		{
			configurator = new GeneralConfigurator(configurationNode);
			for (int i = 0; i < textBoxes.Length; i++)
			{
				configurator.SetPresenter(GeneralConfigurator.OptionNames[i], new ValidatingTextBoxPresenter(textBoxes[i]));
			}
		}

		public void FeedPresentation()
		{
			configurator.FeedPresentation();
		}

		public void HarvestPresentation()
		{
			configurator.HarvestPresentation();
		}

		public bool ReadOnly
		{
			set
			{
				foreach (ValidatingTextBox textBox in textBoxes)
				{
					textBox.ReadOnly = value;
				}
			}
		}

		/// <summary>
		/// Rows sit 28 px apart, with each label 3 px below its box's top: row 2 puts the box at y
		/// 64 and its label at y 67.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			for (int i = 0; i < Captions.Length; i++)
			{
				Label label = new Label();
				label.Location = new Point(8, 11 + i * 28);
				label.Size = new Size(136, 20);
				label.Text = Captions[i];
				textBoxes[i] = new ValidatingTextBox();
				textBoxes[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				textBoxes[i].Location = new Point(144, 8 + i * 28);
				textBoxes[i].Name = "textBox_" + GeneralConfigurator.OptionNames[i];
				textBoxes[i].Size = new Size(248, 20);
				textBoxes[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(textBoxes[i]);
			}
			this.Name = "GeneralConfigurationInformer";
			this.Size = new Size(400, 264);
			this.ResumeLayout(false);
		}
	}
}
