/*
 * Builds the web view user agent from the engine's navigator.userAgent plus an app identifier,
 * with fixed fallbacks for each part; views created before InitUserAgentAsync finishes get the
 * fallbacks.
 */
using System;
using System.Threading.Tasks;
using CoreGraphics;
using WebKit;

namespace Daldevel.Utils
{
    public static class WebViewUtils
    {
        const string DEVICE_ID_FALLBACK = "Version/26.1 Safari/605.1.15";
        const string USER_AGENT_FALLBACK = "Mozilla/5.0 (Macintosh; Intel Mac OS X 10_15_7) AppleWebKit/605.1.15 (KHTML, like Gecko)";

        private static string deviceID;
        private static string userAgent;

        public static string UserAgent => (userAgent ?? USER_AGENT_FALLBACK) + " " + (deviceID ?? DEVICE_ID_FALLBACK);

        public static WKWebView CreateWebView(CGRect frame, WKWebViewConfiguration configuration)
        {
            var webView = new WKWebView(frame, configuration)
            {
                CustomUserAgent = UserAgent
            };

            return webView;
        }

        public static async Task InitUserAgentAsync(string appVersion)
        {
            if (deviceID == null) {
                // The first call fixes the identifier; later appVersion values are ignored.
                deviceID = $"RDM/{appVersion} (Mac)";
            }

            if (userAgent == null)
            { 
                // A throwaway web view with an empty frame exists only to read the engine's
                // default agent.
                var webView = new WKWebView(new CGRect(), new WKWebViewConfiguration());
                userAgent = (await webView.EvaluateJavaScriptAsync("navigator.userAgent")).ToString();
            }
        }
    }
}
