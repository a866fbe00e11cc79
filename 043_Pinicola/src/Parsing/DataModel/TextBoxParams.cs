/*
 * Mutable holder for a text box's settings: name, position, size, indents, font, file name and
 * alignment. Each is a plain get/set property with no validation.
 */
using Pinicola.Visualization.Controls;
using Pinicola.Visualization;

namespace Pinicola.Parsing.DataModel
{
	internal class TextBoxParams
	{
		private string name;
		private int    x;
		private int    y;
		private int    width;
		private int    height;
		private int    horizontalIndent;
		private int    verticalIndent;
		private string filename;
		private FontDescription font;
		private Alignment alignment;

		public TextBoxParams()
		{
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int X
		{
			get { return x; }
			set { x = value; }
		}

		public int Y
		{
			get { return y; }
			set { y = value; }
		}

		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		public int HorizontalIndent
		{
			get { return horizontalIndent; }
			set { horizontalIndent = value; }
		}

		public int VerticalIndent
		{
			get { return verticalIndent; }
			set { verticalIndent = value; }
		}

		public FontDescription Font
		{
			get { return font; }
			set { font = value; }
		}

		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		public Alignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Resets only the name, position, size and font. Indents, filename and alignment keep
		/// their previous values, so set them again when reusing the object.
		/// </summary>
		public void Clear()
		{
			name = string.Empty;
			x = 0;
			y = 0;
			width = 0;
			height = 0;
			font = null;
		}

	}
}
