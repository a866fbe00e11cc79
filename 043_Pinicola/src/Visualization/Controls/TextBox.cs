using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

using log4net;

using Pinicola.Activity;
using Pinicola.Activity.Variables;
using Pinicola.Activity.Variables.Infrastructure;

namespace Pinicola.Visualization.Controls {
	///<summary>
	///Элемент управления текстовое поле
	///</summary>
	public class TextBox : SizeableControl {
		static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		///<summary>
		///Текст в текстовом поле
		///</summary>
		string text = string.Empty;
		string backgroundImageName;
		int horizontalIndent;
		int verticalIndent;
		Alignment alignment;
		Font font;
		Color color;
		///<summary>
		///Файл, из которого загружается текст
		///</summary>
		string filename;
		///<summary>
		///Наблюдатель за переменными в тексте
		///</summary>
		VariablesWatcher textWatcher = new VariablesWatcher();
		///<summary>
		///Предварительно загруженный текст, подставленный значения переменных
		///</summary>
		string[] actualText;
		///<summary>
		///Создает и инициализирует объект классса <see cref="TextBox"/>
		///</summary>
		///<param name="name">имя объекта</param>
		///<param name="x">X-координата левого верхнего угла текстового поля</param>
		///<param name="y">Y-координата левого верхнего угла текстового поля</param>
		///<param name="width">ширина текстового поля</param>
		///<param name="height">высота текстового поля</param>
		///<param name="horizontalIndent">горизонтальный отступ текста внутри текстового поля</param>
		///<param name="verticalIndent">вертикальный отступ текста внутри текстового поля</param>
		///<param name="alignment">выравнивание текста</param>
		///<param name="filename">название загружаемого файла</param>
		///<param name="fontDescription">параметры шрифта</param>
		///<param name="backgroundImageName">название файла с задним фоном</param>
		internal TextBox(string name, int x, int y, int width, int height, int horizontalIndent, int verticalIndent, Alignment alignment, 
			string filename, FontDescription fontDescription, string backgroundImageName) : base(null, name, x, y, width, height) {
			this.backgroundImageName = backgroundImageName;
			this.horizontalIndent = horizontalIndent;
			this.verticalIndent = verticalIndent;
			this.alignment = alignment;
			
			// A relative file name is resolved against the manager's base path; null, empty and
			// rooted names are kept as given.
			if (filename != null && filename != string.Empty && !Path.IsPathRooted(filename))
				this.filename = Path.Combine(Manager.Instance.BasePath, filename);
			else
				this.filename = filename;
			
			if (fontDescription != null) {
				this.font = fontDescription.Font;
				this.color = fontDescription.Color;
			} else {
				this.font = FontDescription.DefaultFont;
				this.color = Color.Black;
			}
			
			// The watcher is subscribed before the text is loaded, so the Text setter's Watch call
			// already reports changes to textChange.
			textWatcher.Change += new Pinicola.Activity.Variables.VariableChangeHandler(textChange);
			// A read failure surfaces as ControlCreatingException, so a bad file name stops the
			// control from being built.
			try {
				Text = LoadText();
			} catch(ArgumentException e) {
				throw new ControlCreatingException("Ошибка создания элемента управления TextBox.", e);
			}
		}

		///<exception cref="T:ArgumentException"/>
		public override void Paint(GraphicsContext graphicsContext) {
			Graphics graphics = graphicsContext.Graphics;
			if (this.isVisible) {
				if (backgroundImageName != null && backgroundImageName != string.Empty) {
					// Tokens in the background image name are replaced at every paint, so the
					// image can follow a variable's value.
					string processedBackgroundImageName = Manager.Instance.VariableManager.ReplaceTokens(backgroundImageName);
					Bitmap bitmap = Manager.Instance.ImageManager.GetImage(processedBackgroundImageName, graphics.DpiX, graphics.DpiY);
					if (bitmap != null)
						DrawBitmap(graphics, bitmap);
				}
				// Text is drawn after the background so it stays on top.
				DrawCurrentImage(graphics);			
			}
			base.Paint(graphicsContext);
		}
		
		public string BackgroundImageName {
			get {
				return this.backgroundImageName;
			}
			set {
				this.backgroundImageName = value;
				Invalidate();
			}
		}
		
		public Alignment Alignment {
			get {
				return this.alignment;
			}
			set {
				this.alignment = value;
				Invalidate();
			}
		}
		
		public string AlignmentString {
			get {
				return Enum.GetName(typeof(Alignment), this.alignment);
			}
			set {
				this.alignment = (Alignment) Enum.Parse(typeof(Alignment), value, true);
				Invalidate();
			}
		}
		///<summary>
		///Шрифт текста
		///</summary>
		public Font Font {
			get {
				return this.font;
			}
			set {
				this.font = value;
				Invalidate();
			}
		}
		///<summary>
		///Цвет текста
		///</summary>
		public Color Color {
			get {
				return this.color;
			}
			set {
				this.color = value;
				Invalidate();
			}
		}
		///<summary>
		///Текст
		///</summary>
		public string Text {
			get {
				return this.text;
			}
			set {
				this.text = value;
				
				// Old watches are dropped before the new text is watched, so variables from the
				// previous text no longer trigger repaints.
				textWatcher.Clear();
				Manager.Instance.VariableManager.Watch(value, textWatcher);
				
				// Clearing the cache makes the next paint rebuild the lines with current variable
				// values.
				this.actualText = null;
				Invalidate();
			}
		}
		
		/// <summary>
		/// Resolves the file name the same way as the constructor and replaces the current text; a
		/// read error throws ArgumentException.
		/// </summary>
		public void LoadText(string filename) {
			if (filename != null && filename != string.Empty && !Path.IsPathRooted(filename))
				this.filename = Path.Combine(Manager.Instance.BasePath, filename);
			else
				this.filename = filename;
			
			Text = LoadText();
		}
		
		///<summary>
		///Загружает текст из файла
		///</summary>
		///<returns>текст из файла</returns>
		string LoadText() {
			// No file means an empty text rather than an error.
			if (filename == null || filename == string.Empty)
				return string.Empty;
			
			StreamReader sr = null;
			try {
				// The file is always read as Windows-1251, whatever its real encoding.
				sr = new StreamReader(filename, Encoding.GetEncoding(1251)); //CodePage = 1251
				string text = sr.ReadToEnd();
				return text;
				
			} catch(Exception e) {
				log.Error("Ошибка загрузки файла " + filename + ".", e);
				// Any read error is logged and rethrown as ArgumentException, which the
				// constructor turns into ControlCreatingException.
				throw new ArgumentException("Ошибка чтения файла '" + filename + "'", "filename", e);
			} finally {
				if (sr != null)
					sr.Close();
			}
		}
		///<summary>
		///Вычисляет переменные, купюры, градации и тому подобное
		///</summary>
		///<returns>обработанный текст</returns>
		string[] PrepareText() {
			ArrayList collectionLines = new ArrayList();
			string processedText = Manager.Instance.VariableManager.ReplaceTokens(this.text);
			StringReader sr = new StringReader(processedText);
			string line;
			while ((line = sr.ReadLine()) != null)
				collectionLines.Add(line);
			
			return (string[]) collectionLines.ToArray(typeof(string));
		}
		
		private void DrawCurrentImage(Graphics graphics) {
			// The same indent is kept on both sides: a width of 200 with an indent of 10 leaves
			// 180 for text.
			int width = this.Width - horizontalIndent * 2;
			SolidBrush sb = new SolidBrush(color);
			
			int height = font.Height;
			
			// The prepared lines are cached until the text or a watched variable changes.
			string[] preparedText = this.actualText;
			if (preparedText == null)
				preparedText = actualText = PrepareText();
			
			for (int i = 0; i < preparedText.Length; i++) {
				int paragraphX = this.GetXParagraph(preparedText[i], graphics, width);
				// Lines are spaced by font height only; lines below the control's height are still
				// drawn.
				int paragraphY = i * height;
				this.DrawString(graphics, preparedText[i], font, sb, horizontalIndent + paragraphX, verticalIndent + paragraphY);
			}
		}
		
		private int GetXParagraph(string line, Graphics graphics, int rectangleWidth) {
			int lineWidth = (int) graphics.MeasureString(line, this.font).Width;
			switch(alignment) {
				case Alignment.Center:
					// A line wider than the area gives a negative offset and starts left of the
					// indent.
					return (rectangleWidth - lineWidth) / 2;
				case Alignment.Right:
					return rectangleWidth - lineWidth;
				default:
					return 0;
			}
		}
		
		/// <summary>
		/// Any watched variable change drops the cache and schedules a repaint.
		/// </summary>
		private void textChange(Variable variable) {
			this.actualText = null;
			Invalidate();
		}
	}
}
