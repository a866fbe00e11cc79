/*
 * Contract for a settings pane: it loads from and saves to a Settings object, exposes read-only
 * and completeness state, and raises Changed on edits. FeedLineSettingsPaneCtrl implements it.
 */
using System.Runtime.InteropServices;

namespace SydeVia.WindowsPrinter.Configurator
{
    [ComVisible(false)]
    public interface ISettingsPane
    {
        #region Methods
        void SaveSettingsTo(Settings settings);
        
        void LoadSettingsFrom(Settings settings);
        #endregion
        #region Properties
        bool ReadOnly { get; set; }
        #endregion
        #region Events
        event System.EventHandler Changed;
        #endregion
        #region Properties
        bool Completed { get; }
        #endregion
    }
}
