using WebKit;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The web view of an embedded web entry: the modern WKWebView, or the legacy WebView where the entry asks for it.
    /// </summary>
    public class ManagedWebView
    {
        public ManagedWebView(WKWebView webView)
        {
            WKWebView = webView;
        }

        public ManagedWebView(WebView legacyWebView)
        {
            LegacyWebView = legacyWebView;
        }

        public bool IsLegacyWebView => LegacyWebView != null;

        public WebView LegacyWebView { get; }

        public WKWebView WKWebView { get; }
    }
}
