using System.Windows.Forms;

namespace SydeVia.Xenus
{
	/// <summary>
	/// The etched horizontal separator of the main form and the service page: the wizards' one.
	/// </summary>
	public class BorderLineControl : SydeVia.Xenus.Wizard.BorderLineControl
	{
	}

	/// <summary>
	/// A thin vertical separator; its BackColor draws the line.
	/// </summary>
	public class VerticalLineControl : UserControl
	{
	}
}
