/*
 * Contract for a barcode-line preview that renders a Settings object and is bound to a
 * barcode-line editor.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IBarcodeLineSettingsPreview
    {
        void Preview(Settings settings);

        IBarcodeLineSettings BarcodeLineSettings { get; set; }
    }
}
