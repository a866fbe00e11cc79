/*
 * Contract for a text-line preview that renders a Settings object and is bound to a text-line
 * editor.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface ITextLineSettingsPreview
    {
        void Preview(Settings settings);
        
        ITextLineSettings TextLineSettings { get; set; }
    }
}
