/*
 * Wraps a new barcode line preview control and renders the given settings, expecting that control
 * at Controls[0].
 */
namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Окно предпросмотра строки штрих-кода.
	/// </summary>
	internal class BarcodeLineSettingsPreviewFrm : SettingsPreviewFrm
	{
		public BarcodeLineSettingsPreviewFrm(Settings settings)
			: base(new BarcodeLineSettingsPreviewCtrl(), "Предпросмотр строки штрих-кода")
		{
			((IBarcodeLineSettingsPreview)Controls[0]).Preview(settings);
		}
	}
}
