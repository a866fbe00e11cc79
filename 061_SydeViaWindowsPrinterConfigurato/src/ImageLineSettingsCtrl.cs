namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Редактор графической строки: как у строки штрих-кода, одна базовая высота.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ImageLineSettingsCtrl : BarcodeLineSettingsCtrl, IImageLineSettings
	{
	}
}
