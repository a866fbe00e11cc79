/*
 * Contract for a feed-line editor: a base line height, a read-only switch, a Completed flag and a
 * Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IFeedLineSettings
    {
        int BaseLineHeight { get; set; }
        
        bool ReadOnly { get; set; }

        bool Completed { get; }
        
        event System.EventHandler Changed;
    }
}
