/*
 * Holds the name, position, size, input length and target variable of a keyboard input area, set
 * property by property as attributes are parsed, with numbers starting at zero and strings empty;
 * NumpadParams extends it with button sizes.
 */
using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры области ввода с клавиатуры.
	/// </summary>
	internal class KeypadListenerParams
	{
		private string name = String.Empty;
		private int x = 0;
		private int y = 0;
		private int width = 0;
		private int height = 0;
		private int inputLength = 0;
		private string variable = String.Empty;

		public KeypadListenerParams()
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

		public int InputLength
		{
			get { return inputLength; }
			set { inputLength = value; }
		}

		public string Variable
		{
			get { return variable; }
			set { variable = value; }
		}
	}
}
