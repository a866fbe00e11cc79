using System.Drawing;
using System.Windows.Forms;

namespace SydeVia.Xenus.Configuration
{
	/// <summary>
	/// A text box that checks its text against the option's pattern as it is typed: text that
	/// does not match a non-empty Regex is shown on a pink background. It never blocks the
	/// focus; HarvestPresentation reports a wrong value itself.
	/// </summary>
	public class ValidatingTextBox : TextBox
	{
		private string regex = "";

		public string Regex
		{
			get { return regex; }
			set
			{
				regex = value == null ? "" : value;
				ShowValidity();
			}
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged(e);
			ShowValidity();
		}

		private void ShowValidity()
		{
			bool valid = regex.Length == 0 || System.Text.RegularExpressions.Regex.IsMatch(Text, regex);
			if (valid)
				ResetBackColor();
			else
				BackColor = Color.MistyRose;
		}
	}
}
