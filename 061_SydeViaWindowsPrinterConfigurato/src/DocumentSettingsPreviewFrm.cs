/*
 * Wraps a new document preview control and renders the given settings, expecting that control at
 * Controls[0].
 */
namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Окно предпросмотра документа.
	/// </summary>
	internal class DocumentSettingsPreviewFrm : SettingsPreviewFrm
	{
		public DocumentSettingsPreviewFrm(Settings settings)
			: base(new DocumentSettingsPreviewCtrl(), "Предпросмотр документа")
		{
			((IDocumentSettingsPreview)Controls[0]).Preview(settings);
		}
	}
}
