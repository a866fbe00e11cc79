/*
 * Shows one image line between two text lines, drawn with the height the linked editor holds.
 * Setting ImageLineSettings moves the Changed subscription from the old editor to the new one, so
 * only the current editor calls EditorChanged and causes a redraw.
 */
using System;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Предпросмотр графической строки.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ImageLineSettingsPreviewCtrl : SettingsPreviewCtrl, IImageLineSettingsPreview
	{
		private IImageLineSettings imageLineSettings;

		public IImageLineSettings ImageLineSettings
		{
			get { return imageLineSettings; }
			set
			{
				if (imageLineSettings != null)
					imageLineSettings.Changed -= new EventHandler(EditorChanged);
				imageLineSettings = value;
				if (imageLineSettings != null)
					imageLineSettings.Changed += new EventHandler(EditorChanged);
			}
		}

		protected override void AddLines(Check check)
		{
			check.AddTextLine("Image line", new EldeLia.Font(FontType.Medium, false, false));
			// The sample picture is a black ellipse filled on a white 120 by 40 bitmap.
			using (Bitmap image = new Bitmap(120, 40))
			{
				using (Graphics graphics = Graphics.FromImage(image))
				{
					graphics.Clear(Color.White);
					graphics.FillEllipse(Brushes.Black, 0, 0, 119, 39);
				}
				check.AddImageLine(image);
			}
			check.AddTextLine("Text line", new EldeLia.Font(FontType.Medium, false, false));
		}

		protected override bool SaveTo(Settings settings)
		{
			return new ImageLineSettingsController(imageLineSettings).SaveTo(settings.ImageLineSettings);
		}
	}
}
