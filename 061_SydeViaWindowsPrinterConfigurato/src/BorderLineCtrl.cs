namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Разделительная линия: линия мастеров Xenus.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BorderLineCtrl : SydeVia.Xenus.Wizard.BorderLineControl
	{
	}
}
