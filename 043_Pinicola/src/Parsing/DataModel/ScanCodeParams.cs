/*
 * Holds one key code with its Shift, Alt and Ctrl flags as read from markup, the code starting at
 * zero and every modifier off until set.
 */
namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры кода клавиши кнопки.
	/// </summary>
	internal class ScanCodeParams
	{
		private int code = 0;
		private bool shift = false;
		private bool alt = false;
		private bool ctrl = false;

		public ScanCodeParams()
		{
		}

		public int Code
		{
			get { return code; }
			set { code = value; }
		}

		public bool Shift
		{
			get { return shift; }
			set { shift = value; }
		}

		public bool Alt
		{
			get { return alt; }
			set { alt = value; }
		}

		public bool Ctrl
		{
			get { return ctrl; }
			set { ctrl = value; }
		}
	}
}
