/*
 * Contract for a text-line editor that groups three font editors (big, medium and small) with a
 * base line height, a read-only switch, a Completed flag and a Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface ITextLineSettings
    {
        IFontSettings BigFontSettings { get; }
        
        IFontSettings MediumFontSettings { get; }
        
        IFontSettings SmallFontSettings { get; }
        
        int BaseLineHeight { get; set; }
        
        bool ReadOnly { get; set; }
        
        bool Completed { get; }
        
        event System.EventHandler Changed;
    }
}
