/*
 * Contract for a font editor: a description label, font name and size, plus read-only state, a
 * Completed flag and a Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IFontSettings
    {
        string Description { get; set; }
        
        string FontName { get; set; }
        
        float FontSize { get; set; }
        
        bool ReadOnly { get; set; }
        
        bool Completed { get; }
        
        event System.EventHandler Changed;
    }
}
