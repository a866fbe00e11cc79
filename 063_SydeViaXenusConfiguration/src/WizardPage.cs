using System.Windows.Forms;

namespace SydeVia.Xenus.Wizard
{
	/// <summary>
	/// One page of a WizardForm. The form raises PageChange when the person leaves the page with
	/// Next or Finish; a handler that returns false keeps the page.
	/// </summary>
	public class WizardPage : UserControl
	{
		public delegate bool PageChangeHandler();

		public event PageChangeHandler PageChange;

		public WizardPage()
		{
		}

		internal bool RaisePageChange()
		{
			if (PageChange != null)
			{
				foreach (PageChangeHandler handler in PageChange.GetInvocationList())
				{
					if (!handler())
						return false;
				}
			}
			return true;
		}
	}
}
