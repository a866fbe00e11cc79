/*
 * Contract for a barcode-line editor: a base line height, a read-only switch, a Completed flag and
 * a Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IBarcodeLineSettings
    {
        int BaseLineHeight { get; set; }
        
        bool ReadOnly { get; set; }
        
        bool Completed { get; }
        
        event System.EventHandler Changed;
    }
}
