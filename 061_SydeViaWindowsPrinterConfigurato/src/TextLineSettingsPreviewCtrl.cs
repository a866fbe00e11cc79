/*
 * Draws a sample receipt that shows every font size and bold/italic combination under a set of
 * printer settings, or a crossed-out box when there are no settings. Settings come either from
 * Preview, which stores a clone, or from the attached text-line settings object, which are rebuilt
 * each time it raises Changed. Both paths end in PrepareLines, which builds the sample lines, lays
 * out the panel and draws at once. Later Paint events redraw the same lines. After new lines are
 * built, the first draw sizes the panel to the drawn content so that the control can scroll
 * vertically.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EldeLia;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Зона предварительного просмотра
	/// </summary>
	[ComVisibleAttribute(false)]
	public class TextLineSettingsPreviewCtrl : System.Windows.Forms.UserControl, ITextLineSettingsPreview
	{
		/// <summary>
		/// Конструктор класса
		/// </summary>
		public TextLineSettingsPreviewCtrl()
		{
			needCorrectPreviewHeight = true;
			textLineSettings = null;
			settings = null;
			lines = null;
			
			InitializeComponent();
		}

		/// <summary>
		/// Освобождение ресурсов
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Предварительный просмотр настроек
        /// </summary>
        public void Preview(Settings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            // Keeps the result of Clone, not the caller's object, then rebuilds and redraws
            // immediately.
            this.settings = (Settings)settings.Clone();
            this.PrepareLines();
        }

		/// <summary>
		/// Настройка строки текста которую нужно предварительно просмотреть
		/// </summary>
		[System.ComponentModel.
		BrowsableAttribute(true), 
		System.ComponentModel.LocalizableAttribute(false)
		]
		public ITextLineSettings TextLineSettings
		{ 
			get 
			{
				return textLineSettings; 
			}
			set 
			{
				// Unsubscribes from the previous object first, so a replaced object no longer
				// triggers redraws. Assigning does not redraw by itself; the preview only changes
				// on the next Changed event.
				if (this.textLineSettings != null) 
				{
					this.textLineSettings.Changed -= 
						new EventHandler(this.TextLineSettingsChangedHandler);
				}	
				this.textLineSettings = value;
				if (this.textLineSettings != null) 
				{
					this.textLineSettings.Changed += 
						new EventHandler(this.TextLineSettingsChangedHandler);
				}	
			}
		}

		/// <summary>
		/// When true, the next draw that has lines resizes the panel to fit them. PrepareLines sets
		/// it to true whenever it builds lines.
		/// </summary>
		private bool needCorrectPreviewHeight;
		private ITextLineSettings textLineSettings;
		private Settings settings;
		/// <summary>
		/// When null, DrawLines shows the crossed-box placeholder instead of text.
		/// </summary>
		private IDocumentLineCollection lines;
		private System.Windows.Forms.Panel pnlPreview;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextLineSettingsPreviewCtrl));
			this.pnlPreview = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlPreview
			// 
			this.pnlPreview.AccessibleDescription = resources.GetString("pnlPreview.AccessibleDescription");
			this.pnlPreview.AccessibleName = resources.GetString("pnlPreview.AccessibleName");
			this.pnlPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlPreview.Anchor")));
			this.pnlPreview.AutoScroll = ((bool)(resources.GetObject("pnlPreview.AutoScroll")));
			this.pnlPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlPreview.AutoScrollMargin")));
			this.pnlPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlPreview.AutoScrollMinSize")));
			this.pnlPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlPreview.BackgroundImage")));
			this.pnlPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlPreview.Dock")));
			this.pnlPreview.Enabled = ((bool)(resources.GetObject("pnlPreview.Enabled")));
			this.pnlPreview.Font = ((System.Drawing.Font)(resources.GetObject("pnlPreview.Font")));
			this.pnlPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlPreview.ImeMode")));
			this.pnlPreview.Location = ((System.Drawing.Point)(resources.GetObject("pnlPreview.Location")));
			this.pnlPreview.Name = "pnlPreview";
			this.pnlPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlPreview.RightToLeft")));
			this.pnlPreview.Size = ((System.Drawing.Size)(resources.GetObject("pnlPreview.Size")));
			this.pnlPreview.TabIndex = ((int)(resources.GetObject("pnlPreview.TabIndex")));
			this.pnlPreview.Text = resources.GetString("pnlPreview.Text");
			this.pnlPreview.Visible = ((bool)(resources.GetObject("pnlPreview.Visible")));
			this.pnlPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPreview_Paint);
			// 
			// TextLineSettingsPreviewCtrl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnlPreview);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "TextLineSettingsPreviewCtrl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Resize += new System.EventHandler(this.TextLineSettingsPreviewCtrl_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		private void DrawLines(Graphics graphics)
		{
			graphics.FillRectangle(Brushes.White, 
				0, 
				0, 
				this.pnlPreview.Width, 
				this.pnlPreview.Height);
			if (lines != null)
			{
				Document d = new Document(this.settings, graphics, 0);
				d.Draw(lines);
				// Only the first draw after PrepareLines resizes the panel, so later paints keep
				// that height. For example, if the document ends at Y = 230 the panel becomes 240
				// high; a negative Y gives 10.
				if (needCorrectPreviewHeight)
				{
					needCorrectPreviewHeight = false;
					pnlPreview.Height = (d.CurrentTopLeft.Y < 0) ? 10 : d.CurrentTopLeft.Y + 10;
					AutoScrollMargin = new Size(0, pnlPreview.Height);
					AutoScrollMinSize = new Size(0, pnlPreview.Height);
				}
			}
			else
			{
				// Placeholder for missing or incomplete settings: a border with both diagonals.
				graphics.DrawRectangle(Pens.Black, 
					0, 
					0, 
					this.pnlPreview.Width - 1, 
					this.pnlPreview.Height - 1);
				graphics.DrawLine(Pens.Black, 
					0, 
					0, 
					this.pnlPreview.Width - 1, 
					this.pnlPreview.Height - 1);
				graphics.DrawLine(Pens.Black, 
					0, 
					this.pnlPreview.Height - 1, 
					this.pnlPreview.Width - 1, 
					0);
			}
		}

        /// <summary>
        /// Serializes the settings into a "Printer" configuration node and initializes a printer
        /// from it. It then adds twelve lines to a check (three sizes times four bold/italic
        /// combinations) and returns them. It relies on settings being non-null, which PrepareLines
        /// checks.
        /// </summary>
        private IDocumentLineCollection CreateLines()
        {
            Printer printer = new Printer();
            printer.Initialize(Utils.GetConfigurationNode(settings.ToXmlString("Printer")));
            Check check = (Check)printer.CreateCheck();
            check.AddTextLine("Big Font [Bold, Italic]", new EldeLia.Font(FontType.Big, true, true));
            check.AddTextLine("Big Font [Italic]", new EldeLia.Font(FontType.Big, false, true));
            check.AddTextLine("Big Font [Bold]", new EldeLia.Font(FontType.Big, true, false));
            check.AddTextLine("Big Font []", new EldeLia.Font(FontType.Big, false, false));
            
            check.AddTextLine("Medium Font [Bold, Italic]", new EldeLia.Font(FontType.Medium, true, true));
            check.AddTextLine("Medium Font [Italic]", new EldeLia.Font(FontType.Medium, false, true));
            check.AddTextLine("Medium Font [Bold]", new EldeLia.Font(FontType.Medium, true, false));
            check.AddTextLine("Medium Font []", new EldeLia.Font(FontType.Medium, false, false));
            
            check.AddTextLine("Small Font [Bold, Italic]", new EldeLia.Font(FontType.Small, true, true));
            check.AddTextLine("Small Font [Italic]", new EldeLia.Font(FontType.Small, false, true));
            check.AddTextLine("Small Font [Bold]", new EldeLia.Font(FontType.Small, true, false));
            check.AddTextLine("Small Font []", new EldeLia.Font(FontType.Small, false, false));
            return check.Lines;
        }

		private void PrepareLines()
		{
		
			if (settings != null) 
			{
				needCorrectPreviewHeight = true;
				lines = this.CreateLines();
				AutoScroll = true;
				// With lines, the panel is sized by hand: its width follows the client area, and
				// DrawLines sets its height.
				pnlPreview.Dock = DockStyle.None;
				pnlPreview.Width = this.ClientRectangle.Width;
			}
			else
			{
				needCorrectPreviewHeight = false;
				lines = null;
				AutoScroll = false;
				// Without lines, the panel simply fills the control and no scrolling is needed.
				pnlPreview.Dock = DockStyle.Fill;
			}
			// Draws immediately through a temporary Graphics rather than waiting for a Paint
			// event. The using block disposes it afterwards.
			using(Graphics g = pnlPreview.CreateGraphics())
			{
				DrawLines(g);
			}
		}

		private void TextLineSettingsChangedHandler(object sender, EventArgs e)
		{
			// While the text-line settings are incomplete, settings becomes null and the
			// placeholder is shown.
			if (textLineSettings.Completed)
			{
				this.settings = this.CreateSettings();
			}
			else
			{
				this.settings = null;
			}
			this.PrepareLines();
		}

		private Settings CreateSettings()
		{
			// Starts from the default configuration and zeroes the margins, line spacing and
			// width, so the sample starts at the panel's top-left corner.
			Settings settings = new Settings(Utils.GetConfigurationNode(Utils.GetDefaultConfiguration()));
			settings.DocumentSettings.LeftMargin = 0;
			settings.DocumentSettings.LineSpace = 0;
			settings.DocumentSettings.TopMargin = 0;
			settings.DocumentSettings.Width = 0;

			TextLineSettingsController controller = 
				new TextLineSettingsController(this.textLineSettings);

			// Copies the current text-line settings into the new settings object through the
			// controller.
			controller.SaveTo(settings.TextLineSettings);
			
			return settings;
		}

		private void pnlPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawLines(e.Graphics);
		}

		private void TextLineSettingsPreviewCtrl_Resize(object sender, System.EventArgs e)
		{
			// Keeps the panel width in step with the control; the height stays as DrawLines last
			// set it.
			pnlPreview.Width = this.ClientRectangle.Width;
		}
	}
}
