/*
 * Collects a button's attributes and key codes while its element is parsed, and Clear resets every
 * field to its default so the same instance can be refilled for the next button.
 */
using System;
using System.Collections;
using Pinicola.Visualization;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры кнопки.
	/// </summary>
	internal class ButtonParams
	{
		private string name;
		private int x;
		private int y;
		private int width;
		private int height;
		private bool enabled;
		/// <summary>
		/// Unlike the fields, this list is emptied in place by Clear rather than replaced.
		/// </summary>
		private ArrayList scanCodes = new ArrayList();

		public ButtonParams()
		{
			Clear();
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

		public int Widht
		{
			get { return width; }
			set { width = value; }
		}

		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// A button without the "enabled" attribute is enabled.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public ScanCode[] ScanCodes
		{
			// Builds a new array on each call, so later AddScanCode or Clear calls do not change
			// an array already handed out.
			get { return (ScanCode[])scanCodes.ToArray(typeof(ScanCode)); }
		}

		public void AddScanCode(ScanCode scanCode)
		{
			scanCodes.Add(scanCode);
		}

		public void Clear()
		{
			name = String.Empty;
			x = 0;
			y = 0;
			width = 0;
			height = 0;
			enabled = true;
			scanCodes.Clear();
		}
	}
}
