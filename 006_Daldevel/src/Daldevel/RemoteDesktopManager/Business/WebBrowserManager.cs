/*
 * Shared helpers for the embedded web browser. FillAutoLoginAsync routes auto-login either to the
 * legacy view's synchronous FillAutoLogin or to the WKWebView overload; both are in the other
 * parts of this partial class. The remaining helpers cover a lazily created proxy-aware
 * HttpClient, URL cleanup, lookup of the private-vault credential used for OTP, private-session
 * and extension-mode resolution, copying a VPN session's proxy onto a web entry, custom script
 * preparation, and prompting for custom auto-fill values. Methods that take an engine pass it by
 * reference to EngineCurrencyManager.AssertNotNull before dereferencing it. The only state kept in
 * this part is the cached HttpClient.
 */
using System.Diagnostics;
using System.Linq;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using Foundation;
using WebKit;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Utils;
using RemoteDesktopManager;
namespace Daldevel.RemoteDesktopManager.Business
{
    public static partial class WebBrowserManager
    {
        /// <summary>
        /// Cached client behind the HttpClient property; stays null until the property is first
        /// read.
        /// </summary>
        private static HttpClient? httpClient = null;
        /// <summary>
        /// Returns (filled, submitted). On the legacy path the synchronous FillAutoLogin runs
        /// inside Task.Run through ThreadManager.InvokeAndReturn, and its out flag is packed into
        /// the tuple next to its result.
        /// </summary>
        public static async Task<(bool, bool)> FillAutoLoginAsync(ManagedWebView webBrowser, IWebConnection webConnection, Connection? connection, bool alreadySubmited, List<string>? frameNames = null)
        {

            // The == true comparison sends a null webBrowser to the else branch, which passes a
            // null WKWebView; that overload answers (false, false) for null.
            if (webBrowser?.IsLegacyWebView == true)
            {
                return await Task.Run(() =>
                {
                    bool submitted = false;
                    bool result = ThreadManager.InvokeAndReturn(() => FillAutoLogin(webBrowser.LegacyWebView, webConnection, connection, alreadySubmited, out submitted, frameNames));
                    return (result, submitted);
                });
            }
            else
            {
                return await FillAutoLoginAsync(webBrowser?.WKWebView, webConnection, connection, alreadySubmited, frameNames);
            }
        }
        /// <summary>
        /// Built on first read and reused afterwards. The handler comes from ProxyManager only
        /// once, when the client is created.
        /// </summary>
        public static HttpClient HttpClient
        {
            get
            {
                httpClient = httpClient ?? CreateHttpClient();

                return httpClient;
            }
        }
        /// <summary>
        /// Unlike the HttpClient property, each call builds a new client and handler, and the
        /// caller owns the result.
        /// </summary>
        public static HttpClient CreateHttpClient()
        {
            return new HttpClient(ProxyManager.CreateProxyHttpClientHandler());
        }
        public static string? ExtractUrl(string? url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            if (url.StartsWith("+") || url.StartsWith("-"))
            {
                url = url.Substring(1);
            }
            if (!url.Contains(";"))
            {
                return url;
            }
            // Split always yields at least one element, so this is the text before the first ';'.
            // That text can be empty: "-;x" becomes ";x" after the prefix is stripped, and then
            // "".
            return url.Split(';').FirstOrDefault();
        }
        /// <summary>
        /// Finds the credential entry named by the web entry's OTP private-vault search string.
        /// When the lookup yields no ID (null, blank or the empty GUID), the user is asked whether
        /// to pick another credential. On yes, the choice list holds this engine's credential
        /// entries whose credential type is CurrentConnectionCredential. Otherwise the result is
        /// null.
        /// </summary>
        public static Connection? FindOTPPrivateVaultSearch(ConnectionEngine? engine, IWebConnection? webConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            
            Connection? connection = null;

            var searchString = webConnection!.OTPPrivateVaultSearchString;
            var connectionID = Kernel.PrivateConnectionService.FindConnectionIDByName(engine!, new PrivateVaultSearchParameter()
            {
                SearchString = searchString,
                ConnectionTypes = new[] { ConnectionType.Daldevel_RDM_Credential },
            })?.GetConnectionID();
            if (string.IsNullOrWhiteSpace(connectionID) || connectionID == Guid.Empty.ToString())
            {
                if (Kernel.UIService.ShowYesNoQuestionMessage(string.Format(MsgResources.UnableToFindThePrivateVaultCredentialXDoYouWantToSelectAnotherCredential, searchString)) == DialogResult.Yes)
                {
                    var connections = engine!.Connections.Where(x => x.ConnectionType == ConnectionType.Daldevel_RDM_Credential && x.Credentials.CredentialType == CredentialResolverConnectionType.CurrentConnectionCredential).ToArray();
                    connection = Kernel.UIService.ShowSelectEntry<Connection>(engine, connections, false);
                }
            }
            else
            {
                // A found ID is resolved in the private vault engine, not in the engine that was
                // passed in.
                connection = EngineCurrencyManager.PrivateVaultEngine!.FindConnection(connectionID);
            }

            return connection;
        }
        /// <summary>
        /// Resolution order: the entry's PrivateSession flag wins, then an explicit On, Off or
        /// OffAndClearHistory mode. Default and any unlisted mode fall through to the application
        /// option, which counts as private only when it is On. A null entry gives false.
        /// </summary>
        public static bool GetPrivateSessionMode(IWebConnection webConnection)
        {
            if (webConnection == null)
            {
                return false;
            }
            if (webConnection.PrivateSession)
            {
                return true;
            }

            switch (webConnection.PrivateSessionMode)
            {
                case WebPrivateSessionMode.Default:
                    break;
                case WebPrivateSessionMode.On:
                    return true;
                case WebPrivateSessionMode.Off:
                case WebPrivateSessionMode.OffAndClearHistory:
                    return false;
            }

            return OptionManager.Options.WebPrivateSessionMode == WebPrivateSessionMode.On;
        }

        /// <summary>
        /// Uses the data source setting when the data source reports security as supported,
        /// otherwise the application option. A Default result from either source becomes WebView.
        /// </summary>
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
        /// <summary>
        /// Copies an existing VPN session's proxy tunnel settings onto a web URL entry. Nothing
        /// changes unless the session ID is set, the entry is a web URL entry, and the session
        /// entry exists and uses the VPN application value checked below.
        /// </summary>
        public static void InjectProxy(ConnectionEngine? engine, Connection connection, string vpnExistingSessionID)
        {
            if (string.IsNullOrEmpty(vpnExistingSessionID) || connection == null || connection.ConnectionType != ConnectionType.Device_WebURL)
            {
                return;
            }
            
            // The engine is asserted only after the argument checks, so the early exits never
            // touch it.
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            Connection? vpnConnection = engine?.FindConnection(vpnExistingSessionID);
            if (vpnConnection == null || vpnConnection.VPN.Application != VPNApplication.Daldevel_VPN)
            {
                return;
            }

            // The values copied below come from the entry returned by Prepare, which replaces the
            // one found above.
            vpnConnection = ConnectionManager.Prepare(engine, vpnConnection, true, false, false, true, true, false, null, null);

            connection.Web.ProxyUrl = vpnConnection.ProxyTunnel.ProxyHost;
            // The username and password are written straight onto the entry, so the credential
            // source is set to PropertyEntry to make those fields the ones read.
            connection.Web.ProxyCredentialSource = CredentialSourceMode.PropertyEntry;
            connection.Web.ProxyPassword = vpnConnection.ProxyTunnel.Password;
            connection.Web.ProxyUsername = vpnConnection.ProxyTunnel.Username;
            connection.Web.ProxyPort = vpnConnection.ProxyTunnel.ProxyPort;
            // Maps the tunnel type to the browser proxy type. Any type other than the four SOCKS
            // variants becomes a plain port proxy.
            switch (vpnConnection.ProxyTunnel.ProxyType)
            {
                case ProxyTunnelType.Socks:
                    connection.Web.ChromeProxyType = ChromeProxyType.Proxy_SOCKS;
                    break;
                case ProxyTunnelType.Socks4:
                    connection.Web.ChromeProxyType = ChromeProxyType.Proxy_SOCKS4;
                    break;
                case ProxyTunnelType.Socks5:
                    connection.Web.ChromeProxyType = ChromeProxyType.Proxy_SOCKS5;
                    break;
                case ProxyTunnelType.Socks5h:
                    connection.Web.ChromeProxyType = ChromeProxyType.Proxy_SOCKS5H;
                    break;
                default:
                    connection.Web.ChromeProxyType = ChromeProxyType.Proxy_Port;
                    break;
            }
        }
        /// <summary>
        /// Hands the URL to the system "open" command. A failure is only logged at debug level and
        /// never reaches the caller.
        /// </summary>
        public static void OpenExternal(string url)
        {
            try
            {
                Process.Start("open", url);
            }
            catch (Exception exception)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(exception);
            }
        }
        /// <summary>
        /// Picks the script source by type: the inline text for CustomScript and External, or for
        /// Embedded the embedded script of the linked script entry. Other types, a missing link ID,
        /// a missing entry or a non-embedded script leave the script empty. Variables are then
        /// replaced without JavaScript escaping.
        /// </summary>
        public static string PrepareCustomJavascript(ConnectionEngine? engine, Connection? connection, IWebConnection? webConnection)
        {
            if (webConnection == null)
            {
                return string.Empty;
            }

            EngineCurrencyManager.AssertNotNull(ref engine, true);
            
            string customJavascript = string.Empty;
            switch (webConnection.CustomJavaScriptType)
            {
                case WebBrowserCustomScriptType.CustomScript:
                case WebBrowserCustomScriptType.External:
                    customJavascript = webConnection.CustomJavaScript;
                    break;
                case WebBrowserCustomScriptType.Embedded:
                    var scriptConnectionID = webConnection.CustomJavaScriptLinkID;
                    if (!string.IsNullOrEmpty(scriptConnectionID))
                    {
                        (ConnectionEngine engine, Connection connection) result = engine!.FindConnectionEx(scriptConnectionID, false);
                        // The engine is switched to the one where the link was resolved, even when
                        // no entry was found, so the variable replacement below runs against it.
                        engine = result.engine;
                        var scriptConnection = result.connection;
                        if (scriptConnection != null)
                        {
                            if (scriptConnection.Script.IsEmbeddedScript)
                            {
                                customJavascript = scriptConnection.Script.EmbeddedScript;
                            }
                        }
                    }
                    break;
            }

            return VariableManager.ReplaceVariables(engine, customJavascript, connection, useScriptVariable: true, escapeForJavaScript: false, useJavascriptListString: true)!;
        }
        /// <summary>
        /// Asks the user for the auto-fill items flagged Prompt and copies Value and SecureValue
        /// back onto the entry's items, matched by Name. With no prompting items, or a null answer
        /// from the prompt, nothing changes. Example: items A (prompt) and B, with the form
        /// returning A=x: A.Value becomes x and B is untouched.
        /// </summary>
        public static void ResolveCustomAutoFillSettings(ConnectionEngine? engine, Connection? connection)
        {
            if (connection == null)
            {
                return;
            }

            List<WebCustomAutoFillHtmlItem> customAutoFillHtmlItems = new List<WebCustomAutoFillHtmlItem>();
            List<WebCustomAutoFillHtmlItem> promptItems = new List<WebCustomAutoFillHtmlItem>();
            foreach (WebCustomAutoFillHtmlItem item in connection.Web.CustomAutoFillHtmlItems)
            {
                customAutoFillHtmlItems.Add(item);
                if (item.Prompt)
                {
                    promptItems.Add(item);
                }
            }
            if (promptItems.Count > 0)
            {
                WebCustomAutoFillHtmlItem[]? customItems = Kernel.UIService.ShowWebCustomAutoFillPrompt(engine!, promptItems.ToArray());
                if (customItems == null)
                {
                    return;
                }
                foreach (WebCustomAutoFillHtmlItem item in customAutoFillHtmlItems)
                {
                    WebCustomAutoFillHtmlItem? itemFromForm = customItems!.FirstOrDefault(i => i.Name == item.Name);
                    if (itemFromForm != null)
                    {
                        item.Value = itemFromForm.Value;
                        item.SecureValue = itemFromForm.SecureValue;
                    }
                }
                // The array is replaced, but it holds the same item objects that were updated in
                // place above.
                connection.Web.CustomAutoFillHtmlItems = customAutoFillHtmlItems.ToArray();
            }
        }
    }
}
