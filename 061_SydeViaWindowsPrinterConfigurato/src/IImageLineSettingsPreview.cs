/*
 * Contract for an image-line preview that renders a Settings object and is bound to an image-line
 * editor.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IImageLineSettingsPreview
    {
        void Preview(Settings settings);
        
        IImageLineSettings ImageLineSettings { get; set; }
    }
}
