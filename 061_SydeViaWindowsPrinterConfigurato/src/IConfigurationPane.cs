/*
 * The same auto-preview flag and visibility switches as the base pane contract, without
 * PreviewEnabled or a ShowPreview event.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IConfigurationPane
    {
        bool AutoPreview { get; set; }
        
        bool VisiblePreviewControls { get; set; }
        
        bool VisibleAutoPreview { get; set; }
        
        bool VisiblePreview { get; set; }
    }
}
