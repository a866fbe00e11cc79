using System.Collections;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Набор кодов клавиш, на которые откликается кнопка.
	/// </summary>
	public class ScanCodeList
	{
		private ArrayList scanCodes = new ArrayList();

		public void Add(ScanCode[] codes)
		{
			scanCodes.AddRange(codes);
		}

		public bool Contains(int code, bool shift, bool alt, bool ctrl)
		{
			return scanCodes.Contains(new ScanCode(code, shift, alt, ctrl));
		}
	}
}
