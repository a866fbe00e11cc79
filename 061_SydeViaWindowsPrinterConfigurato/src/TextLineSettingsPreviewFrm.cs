/*
 * Preview dialog for a text line; the base adds the preview control first, so Controls[0] is that
 * control.
 */
namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Окно предпросмотра текстовой строки.
	/// </summary>
	internal class TextLineSettingsPreviewFrm : SettingsPreviewFrm
	{
		public TextLineSettingsPreviewFrm(Settings settings)
			: base(new TextLineSettingsPreviewCtrl(), "Предпросмотр текстовой строки")
		{
			((ITextLineSettingsPreview)Controls[0]).Preview(settings);
		}
	}
}
