/*
 * Previews document settings on a sample of five text lines. It follows an editor whose changes
 * reach the preview through the base class handler.
 */
using System;
using System.Drawing;
using EldeLia;

namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Предпросмотр документа.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DocumentSettingsPreviewCtrl : SettingsPreviewCtrl, IDocumentSettingsPreview
	{
		private IDocumentSettings documentSettings;

		public IDocumentSettings DocumentSettings
		{
			get { return documentSettings; }
			set
			{
				// Detaching from the old source first keeps exactly one subscription per source.
				if (documentSettings != null)
					documentSettings.Changed -= new EventHandler(EditorChanged);
				documentSettings = value;
				if (documentSettings != null)
					documentSettings.Changed += new EventHandler(EditorChanged);
			}
		}

		protected override void AddLines(Check check)
		{
			for (int i = 1; i <= 5; i++)
				check.AddTextLine("Document line " + i, new EldeLia.Font(FontType.Medium, false, false));
		}

		protected override bool SaveTo(Settings settings)
		{
			return new DocumentSettingsController(documentSettings).SaveTo(settings.DocumentSettings);
		}
	}
}
