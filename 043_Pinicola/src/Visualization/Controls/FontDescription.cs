/*
 * Describes a text font by name, size, colour and bold or italic flags, and builds the matching
 * Font once.
 */
using System.Drawing;


namespace Pinicola.Visualization.Controls {
	class FontDescription {
		string name;
		int size;
		Color color;
		bool isBold;
		bool isItalic;
		
		Font font;
		
		public FontDescription(string name, int size, Color color, bool isBold, bool isItalic) {
			this.name = name;
			this.size = size;
			this.color = color;
			this.isBold = isBold;
			this.isItalic = isItalic;
			
			// Built once here; no member changes the fields afterwards, so every read of Font
			// returns this same object.
			this.font = CreateFont();
		}
		
		public Font Font {
			get {
				return this.font;
			}
		}
		
		public Color Color {
			get {
				return this.color;
			}
		}
		
		/// <summary>
		/// Each read creates a new 10-point Arial font.
		/// </summary>
		public static Font DefaultFont {
			get {
				return new Font("Arial", 10);
			}
		}
		
		/// <summary>
		/// The flags combine with bitwise OR: with both set, the style is Bold | Italic.
		/// </summary>
		private Font CreateFont() {
			FontStyle style = FontStyle.Regular;
			if (this.isBold)
				style = style | FontStyle.Bold;
			if (this.isItalic)
				style = style | FontStyle.Italic;
			return new Font(name, size, style);
		}
	}
}
