/*
 * Contract for a labelled integer input with a value, a Completed flag, a read-only switch and a
 * Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IInputInteger
    {
        string Description { get; set; }
        
        int Value { get; set; }

        bool Completed { get; }
        
        bool ReadOnly { get; set; }
        
        event System.EventHandler Changed;
    }
}
