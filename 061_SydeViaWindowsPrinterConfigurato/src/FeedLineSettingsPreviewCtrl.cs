/*
 * Previews feed line settings with text lines separated first by one feed line and then by two. It
 * follows an editor whose Changed event reaches the base class handler.
 */
using System;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Предпросмотр пустой строки.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class FeedLineSettingsPreviewCtrl : SettingsPreviewCtrl, IFeedLineSettingsPreview
	{
		private IFeedLineSettings feedLineSettings;

		public IFeedLineSettings FeedLineSettings
		{
			get { return feedLineSettings; }
			set
			{
				// The old source is detached before the new one is attached.
				if (feedLineSettings != null)
					feedLineSettings.Changed -= new EventHandler(EditorChanged);
				feedLineSettings = value;
				if (feedLineSettings != null)
					feedLineSettings.Changed += new EventHandler(EditorChanged);
			}
		}

		protected override void AddLines(Check check)
		{
			check.AddTextLine("Text line", new EldeLia.Font(FontType.Medium, false, false));
			check.AddFeedLine();
			check.AddTextLine("Text line after one feed line", new EldeLia.Font(FontType.Medium, false, false));
			// Two feed lines here against one above let the two spacings be compared.
			check.AddFeedLine(2);
			check.AddTextLine("Text line after two feed lines", new EldeLia.Font(FontType.Medium, false, false));
		}

		protected override bool SaveTo(Settings settings)
		{
			// Creates a new controller for each call; when no source is set, its constructor
			// throws ArgumentNullException.
			return new FeedLineSettingsController(feedLineSettings).SaveTo(settings.FeedLineSettings);
		}
	}
}
