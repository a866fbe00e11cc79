/*
 * Preview state a settings pane exposes: auto-preview and preview-enabled flags, visibility
 * switches for the preview parts, and a ShowPreview request event.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IBaseSettingsPane
    {
        bool AutoPreview { get; set; }

        bool PreviewEnabled { get; set; }

        bool VisiblePreviewControls { get; set; }

        bool VisibleAutoPreview { get; set; }
        
        bool VisiblePreview { get; set; }

        event System.EventHandler ShowPreview;
    }
}
