/*
 * Wraps a new feed line preview control and renders the given settings, expecting that control at
 * Controls[0].
 */
namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Окно предпросмотра пустой строки.
	/// </summary>
	internal class FeedLineSettingsPreviewFrm : SettingsPreviewFrm
	{
		public FeedLineSettingsPreviewFrm(Settings settings)
			: base(new FeedLineSettingsPreviewCtrl(), "Предпросмотр пустой строки")
		{
			((IFeedLineSettingsPreview)Controls[0]).Preview(settings);
		}
	}
}
