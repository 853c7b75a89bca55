using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The member of WebBrowserManager.cs that the entry-type catalogue reads, before that file comes in; it gives way
    /// to that file's.
    /// </summary>
    public static partial class WebBrowserManager
    {
        public static WebBrowserExtensionMode GetDefaultWebBrowserExtensionMode(ConnectionEngine? engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            WebBrowserExtensionMode webBrowserExtensionMode = engine!.DataSource.Security.IsSupported ? engine.DataSourceSettings.WebBrowserExtensionMode : OptionManager.Options.WebBrowserExtensionMode;

            if (webBrowserExtensionMode != WebBrowserExtensionMode.Default)
            {
                return webBrowserExtensionMode;
            }

            return WebBrowserExtensionMode.WebView;
        }
    }
}
