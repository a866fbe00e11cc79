/*
 * Copies a document's left margin, top margin, width and line spacing between an editor and the
 * printer settings. LoadFrom fills the editor from the settings, and SaveTo writes the editor's
 * values back. Both methods refuse null settings, and the constructor refuses a null editor.
 */
using System;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Перенос настроек документа между редактором и настройками принтера.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DocumentSettingsController
	{
		private IDocumentSettings editor;

		public DocumentSettingsController(IDocumentSettings editor)
		{
			if (editor == null)
				throw new ArgumentNullException("editor");
			this.editor = editor;
		}

		/// <summary>
		/// Записывает поля, только если ввод завершён; значение вне диапазона настройки
		/// отвергают (SettingsException).
		/// </summary>
		public bool SaveTo(DocumentSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			if (editor.Completed)
			{
				// The fields are assigned one at a time. If a setter throws, for example on the
				// width, the margins already written stay changed.
				settings.LeftMargin = editor.LeftMargin;
				settings.TopMargin = editor.TopMargin;
				settings.Width = editor.Width;
				settings.LineSpace = editor.LineSpace;
			}
			return editor.Completed;
		}

		public void LoadFrom(DocumentSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			editor.LeftMargin = settings.LeftMargin;
			editor.TopMargin = settings.TopMargin;
			editor.Width = settings.Width;
			editor.LineSpace = settings.LineSpace;
		}

		public IDocumentSettings Editor
		{
			get { return editor; }
		}
	}
}
