/*
 * Draws a fixed sample receipt for barcode line settings. It follows an editor, and the editor's
 * changes reach the preview through the base class handler.
 */
using System;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Предпросмотр строки штрих-кода.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class BarcodeLineSettingsPreviewCtrl : SettingsPreviewCtrl, IBarcodeLineSettingsPreview
	{
		private IBarcodeLineSettings barcodeLineSettings;

		public IBarcodeLineSettings BarcodeLineSettings
		{
			get { return barcodeLineSettings; }
			set
			{
				// Unsubscribing before subscribing means that replacing or re-setting the source
				// never leaves two handlers attached.
				if (barcodeLineSettings != null)
					barcodeLineSettings.Changed -= new EventHandler(EditorChanged);
				barcodeLineSettings = value;
				if (barcodeLineSettings != null)
					barcodeLineSettings.Changed += new EventHandler(EditorChanged);
			}
		}

		protected override void AddLines(Check check)
		{
			check.AddTextLine("Code 128", new EldeLia.Font(FontType.Medium, false, false));
			// The same ten-digit sample is printed as Code 128 and as Code 39, each at height 40.
			check.AddBarcodeLine("1234567890", BarcodeType.Code128_Automatic, 40);
			check.AddTextLine("Code 39", new EldeLia.Font(FontType.Medium, false, false));
			check.AddBarcodeLine("1234567890", BarcodeType.InPrinter, 40);
		}

		protected override bool SaveTo(Settings settings)
		{
			// Creates a new controller for each call; when no source is set, the controller's
			// constructor throws ArgumentNullException.
			return new BarcodeLineSettingsController(barcodeLineSettings).SaveTo(settings.BarcodeLineSettings);
		}
	}
}
