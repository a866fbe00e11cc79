/*
 * Contract for a feed-line preview that renders a Settings object and is bound to a feed-line
 * editor.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface IFeedLineSettingsPreview
    {
        void Preview(Settings settings);
        
        IFeedLineSettings FeedLineSettings { get; set; }
    }
}
