/*
 * Renders sample lines through the printer's own Check and Document, so the preview follows the
 * printer's drawing. A subclass adds its lines in AddLines and writes its editor's values in
 * SaveTo. Preview or EditorChanged sets the settings field, PrepareLines builds the lines from it,
 * and the panel's Paint draws them. When settings is null, the lines are cleared and a crossed box
 * is drawn instead. On the first paint after each rebuild, the panel takes the drawn height, and
 * the control scrolls when that height is larger than its client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Предпросмотр образцовых строк одного вида, нарисованных принтером (060) по настройкам
	/// редактора поверх настроек по умолчанию; незавершённый или недопустимый ввод показан
	/// перечёркнутым прямоугольником. Общая часть предпросмотров документа, пустой, штрих-код и
	/// графической строк (как у <see cref="TextLineSettingsPreviewCtrl"/>).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class SettingsPreviewCtrl : UserControl
	{
		private bool needCorrectPreviewHeight;
		private Settings settings;
		private IDocumentLineCollection lines;
		private Panel pnlPreview;

		protected SettingsPreviewCtrl()
		{
			needCorrectPreviewHeight = true;
			pnlPreview = new Panel();
			pnlPreview.Dock = DockStyle.Fill;
			pnlPreview.Name = "pnlPreview";
			pnlPreview.Paint += new PaintEventHandler(this.pnlPreview_Paint);
			BackColor = Color.White;
			Controls.Add(pnlPreview);
			Resize += new EventHandler(this.SettingsPreviewCtrl_Resize);
		}

		public void Preview(Settings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			this.settings = (Settings)settings.Clone();
			PrepareLines();
		}

		/// <summary>
		/// Добавляет образцовые строки своего вида.
		/// </summary>
		protected abstract void AddLines(Check check);

		/// <summary>
		/// Записывает настройки редактора; ложь, если ввод не завершён.
		/// </summary>
		protected abstract bool SaveTo(Settings settings);

		/// <summary>
		/// Обработчик изменения редактора: предпросмотр по его настройкам.
		/// </summary>
		protected void EditorChanged(object sender, EventArgs e)
		{
			// Starts from the defaults with the document's margins, line space and width set to
			// zero, so the only values that change come from what the subclass's SaveTo writes.
			Settings edited = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
			edited.DocumentSettings.LeftMargin = 0;
			edited.DocumentSettings.LineSpace = 0;
			edited.DocumentSettings.TopMargin = 0;
			edited.DocumentSettings.Width = 0;
			try
			{
				// Incomplete input (false) and a value the settings reject (SettingsException)
				// both leave settings null, which draws the crossed box.
				settings = SaveTo(edited) ? edited : null;
			}
			catch (SettingsException)
			{
				settings = null;
			}
			PrepareLines();
		}

		private void PrepareLines()
		{
			if (settings != null)
			{
				needCorrectPreviewHeight = true;
				Printer printer = new Printer();
				printer.Initialize(Utils.GetConfigurationNode(settings.ToXmlString(Utils.RoootSettingsElementName)));
				Check check = (Check)printer.CreateCheck();
				AddLines(check);
				lines = check.Lines;
				AutoScroll = true;
				// Once undocked, the panel can take the height measured on the next paint instead
				// of the control's height, while its width keeps following the client width.
				pnlPreview.Dock = DockStyle.None;
				pnlPreview.Width = ClientRectangle.Width;
			}
			else
			{
				needCorrectPreviewHeight = false;
				lines = null;
				AutoScroll = false;
				pnlPreview.Dock = DockStyle.Fill;
			}
			pnlPreview.Invalidate();
		}

		private void DrawLines(Graphics graphics)
		{
			graphics.FillRectangle(Brushes.White, 0, 0, pnlPreview.Width, pnlPreview.Height);
			if (lines != null)
			{
				Document document = new Document(settings, graphics, 0);
				document.Draw(lines);
				if (needCorrectPreviewHeight)
				{
					needCorrectPreviewHeight = false;
					// For example, a document that ends at Y = 230 makes the panel 240 high, and a
					// negative Y gives a height of 10.
					pnlPreview.Height = (document.CurrentTopLeft.Y < 0) ? 10 : document.CurrentTopLeft.Y + 10;
					AutoScrollMinSize = new Size(0, pnlPreview.Height);
				}
			}
			else
			{
				graphics.DrawRectangle(Pens.Black, 0, 0, pnlPreview.Width - 1, pnlPreview.Height - 1);
				graphics.DrawLine(Pens.Black, 0, 0, pnlPreview.Width - 1, pnlPreview.Height - 1);
				graphics.DrawLine(Pens.Black, 0, pnlPreview.Height - 1, pnlPreview.Width - 1, 0);
			}
		}

		private void pnlPreview_Paint(object sender, PaintEventArgs e)
		{
			DrawLines(e.Graphics);
		}

		private void SettingsPreviewCtrl_Resize(object sender, EventArgs e)
		{
			pnlPreview.Width = ClientRectangle.Width;
		}
	}
}
