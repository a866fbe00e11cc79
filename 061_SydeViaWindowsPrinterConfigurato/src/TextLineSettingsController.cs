/*
 * Copies text-line settings between a TextLineSettings object and an ITextLineSettings editor. The
 * constructor wraps the editor's big, medium and small font editors in FontSettingsControllers.
 * LoadFrom pushes the base height and the three fonts into the editor. SaveTo writes them back
 * only when the editor reports Completed.
 */
#region Using directives

using System;
using System.Windows.Forms;
using SydeVia.Xenus.PluginInterface;

#endregion


namespace SydeVia.WindowsPrinter.Configurator
{
	/// <summary>
	/// Summary description for TextLineSettingsController.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TextLineSettingsController
	{
		 private ITextLineSettings editor;
		 private FontSettingsController fontBigController;
		 private FontSettingsController fontMediumController;
		 private FontSettingsController fontSmallController;

		 public TextLineSettingsController(ITextLineSettings editor)
		 {
		 	if (editor == null)
		 		throw new ArgumentNullException("editor");
		 		
		 	this.editor = editor;

		 	// The font editors are read from the editor once, here. If the editor later returned
		 	// different objects, these controllers would keep using the original ones.
		 	this.fontBigController = new FontSettingsController(this.editor.BigFontSettings);
		 	this.fontMediumController = new FontSettingsController(this.editor.MediumFontSettings);
		 	this.fontSmallController = new FontSettingsController(this.editor.SmallFontSettings);
		 }
		 
		 public bool SaveTo(TextLineSettings settings)
		 {
		 	if (settings == null)
		 		throw new ArgumentNullException("settings");
		 		
		 	// When the editor is incomplete, nothing is written to settings, not even the base
		 	// height. The caller then gets false and the object stays unchanged.
		 	if (editor.Completed)
		 	{
		 		settings.BaseHeight = editor.BaseLineHeight;
		 		fontBigController.SaveTo(settings.FontBig);
		 		fontMediumController.SaveTo(settings.FontMedium);
		 		fontSmallController.SaveTo(settings.FontSmall);
		 	}
		 	
		 	return editor.Completed;
		 }
		 
		 public void LoadFrom(TextLineSettings settings)
		 {
		 	if (settings == null)
		 		throw new ArgumentNullException("settings");
		 		
		 	// Loading does no completeness or range check. Whatever values settings holds are
		 	// pushed into the editor as they are.
		 	editor.BaseLineHeight = settings.BaseHeight;
		 	fontBigController.LoadFrom(settings.FontBig);
		 	fontMediumController.LoadFrom(settings.FontMedium);
		 	fontSmallController.LoadFrom(settings.FontSmall);
		 }
		 
		 public ITextLineSettings Editor
		 {
		 	get { return this.editor; }
		 }
		 
	}
}
