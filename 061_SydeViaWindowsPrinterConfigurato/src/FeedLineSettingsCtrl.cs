namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Редактор пустой строки: как у строки штрих-кода, одна базовая высота.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class FeedLineSettingsCtrl : BarcodeLineSettingsCtrl, IFeedLineSettings
	{
	}
}
