using System;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Перенос настроек шрифта между редактором и настройками принтера.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class FontSettingsController
	{
		private IFontSettings editor;

		public FontSettingsController(IFontSettings editor)
		{
			if (editor == null)
				throw new ArgumentNullException("editor");
			this.editor = editor;
		}

		/// <summary>
		/// Записывает шрифт, только если ввод завершён; возвращает, записан ли он.
		/// </summary>
		public bool SaveTo(FontSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			if (editor.Completed)
			{
				settings.FamilyName = editor.FontName;
				settings.Size = editor.FontSize;
			}
			return editor.Completed;
		}

		public void LoadFrom(FontSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			editor.FontName = settings.FamilyName;
			editor.FontSize = settings.Size;
		}

		public IFontSettings Editor
		{
			get { return editor; }
		}
	}
}
