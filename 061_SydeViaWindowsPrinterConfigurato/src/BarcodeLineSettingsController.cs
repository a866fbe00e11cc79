using System;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Перенос базовой высоты строки между редактором и настройками принтера.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BarcodeLineSettingsController
	{
		private IBarcodeLineSettings editor;

		public BarcodeLineSettingsController(IBarcodeLineSettings editor)
		{
			if (editor == null)
				throw new ArgumentNullException("editor");
			this.editor = editor;
		}

		/// <summary>
		/// Записывает высоту, только если ввод завершён; значение вне диапазона настройки
		/// отвергают (SettingsException).
		/// </summary>
		public bool SaveTo(BarcodeLineSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			if (editor.Completed)
				settings.BaseHeight = editor.BaseLineHeight;
			return editor.Completed;
		}

		public void LoadFrom(BarcodeLineSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");
			editor.BaseLineHeight = settings.BaseHeight;
		}

		public IBarcodeLineSettings Editor
		{
			get { return editor; }
		}
	}
}
