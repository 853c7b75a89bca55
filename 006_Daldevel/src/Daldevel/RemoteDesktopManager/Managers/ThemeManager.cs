/*
 * Picks the UI theme: an explicit Dark or Light option wins, and any other option value follows
 * the application's current appearance.
 */
using AppKit;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The theme in use: the one the options name, else the application's appearance.
    /// </summary>
    public static class ThemeManager
    {
        /// <summary>
        /// Computed on each read, so a change of option or appearance shows at the next read.
        /// </summary>
        public static WindowsUITheme Theme
        {
            get
            {
                switch (OptionManager.Options.CommonUITheme)
                {
                    case CommonUITheme.Dark:
                        return WindowsUITheme.Dark;
                    case CommonUITheme.Light:
                        return WindowsUITheme.Light;
                    default:
                        // Only DarkAqua gives Dark; any other appearance, or none, gives Light.
                        return NSApplication.SharedApplication.EffectiveAppearance?.Name == NSAppearance.NameDarkAqua ? WindowsUITheme.Dark : WindowsUITheme.Light;
                }
            }
        }
    }
}
