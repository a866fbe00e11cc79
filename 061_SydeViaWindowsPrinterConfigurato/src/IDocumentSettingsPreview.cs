/*
 * Contract for a document preview that renders a Settings object and is bound to a document
 * editor.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IDocumentSettingsPreview
    {
        void Preview(Settings settings);
        
        IDocumentSettings DocumentSettings { get; set; }
    }
}
