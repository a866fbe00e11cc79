/*
 * Contract for a document-layout editor: left and top margins, width and line spacing as integers,
 * plus read-only state, a Completed flag and a Changed notification.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IDocumentSettings
    {
        int LeftMargin { get; set; }
        
        int TopMargin { get; set; }
        
        int Width { get; set; }
        
        int LineSpace { get; set; }

        bool Completed { get; }
        
        bool ReadOnly { get; set; }
        
        event System.EventHandler Changed;
    } 
}
