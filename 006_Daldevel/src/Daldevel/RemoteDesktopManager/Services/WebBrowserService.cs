/*
 * Launches URLs in a chosen macOS browser and forwards other web tasks to the static
 * WebBrowserManager: URL extraction, proxy injection, custom JavaScript, auto-fill and HTTP reads
 * and writes. The short OpenBrowser overloads and OpenBrowserDefault all lead into the
 * five-argument OpenBrowser. That method can embed basic-auth credentials through
 * InsertBasicAuthentication, normalizes the URL, resolves an executable and arguments for each
 * browser, and starts it with Process.Start. Browser bundles are found by application name through
 * InstallationPathService and read with NSBundle, and Safari is started through the open command.
 * Missing browsers and launch failures are reported through UIService and give a null result.
 */
using System;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using AppKit;
using Foundation;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using System.Net.Http;
using System.Net;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class WebBrowserService : IWebBrowserService
    {
        /// <summary>
        /// Application names passed to InstallationPathService.GetFullPathForApplication and shown
        /// in the not-installed error. The Safari identifier is compared with the bundle that macOS
        /// picks for the URL.
        /// </summary>
        private const string FIREFOX_APP_NAME = "Firefox";
        private const string GOOGLE_CHROME_APP_NAME = "Google Chrome";
        private const string OPERA_APP_NAME = "Opera";
        private const string SAFARI_APP_NAME = "Safari";
        private const string SAFARI_IDENTIFIER = "com.apple.Safari";

        /// <summary>
        /// Not created here: each read returns whatever WebBrowserManager.HttpClient holds at that
        /// moment.
        /// </summary>
        public HttpClient HttpClient => WebBrowserManager.HttpClient;

        public string ServiceName => nameof(WebBrowserService);

        public WebBrowserApplication GetDefaultWebBrowserApplication()
        {
            // Reads the option on each call, so a change in OptionManager.Options applies at once.
            return OptionManager.Options.DefaultWebBrowserApplication;
        }

        public string ExtractUrl(string url)
        {
            return WebBrowserManager.ExtractUrl(url);
        }

        public Business.Connection FindOTPPrivateVaultSearch(ConnectionEngine engine, IWebConnection webConnection)
        {
            return WebBrowserManager.FindOTPPrivateVaultSearch(engine, webConnection);
        }

        public void InjectProxy(ConnectionEngine engine, Business.Connection connection, string existingSessionId)
        {
            WebBrowserManager.InjectProxy(engine, connection, existingSessionId);
        }

        /// <summary>
        /// Passes a null connection, so the result is always null even when the browser starts. The
        /// same holds for the next two overloads.
        /// </summary>
        public ConnectionResult OpenBrowser(string url)
        {
            return OpenBrowser(null, null, url, OptionManager.Options.DefaultWebBrowserApplication, OpenConnectionMode.Normal);
        }

        public ConnectionResult OpenBrowser(string url, WebBrowserApplication application)
        {
            return OpenBrowser(null, null, url, application, OpenConnectionMode.Normal);
        }

        /// <summary>
        /// Uses WebBrowserApplication.Default, which falls to the switch's default branch and lets
        /// macOS pick the handler for the URL. OpenBrowser(url) instead uses the configured
        /// browser.
        /// </summary>
        public ConnectionResult OpenBrowserDefault(string url)
        {
            return OpenBrowser(null, null, url, WebBrowserApplication.Default, OpenConnectionMode.Normal);
        }

        public void OpenExternal(string url)
        {
            WebBrowserManager.OpenExternal(url);
        }

        public string PrepareCustomJavascript(ConnectionEngine engine, Business.Connection connection, IWebConnection webConnection)
        {
            return WebBrowserManager.PrepareCustomJavascript(engine, connection, webConnection);
        }

        public ModifiedSinceResponse ReadBytesFromWebIfModifiedSince(string url, DateTime lastModifiedUtc)
        {
            return WebBrowserManager.ReadBytesFromWebIfModifiedSince(url, lastModifiedUtc);
        }

        public void ResolveCustomAutoFillSettings(ConnectionEngine engine, Business.Connection connection)
        {
            WebBrowserManager.ResolveCustomAutoFillSettings(engine, connection);
        }

        public HttpWebResponse SaveFileStreamToWeb(string url, string content)
        {
            return WebBrowserManager.SaveFileStreamToWeb(url, content);
        }

        public ConnectionResult OpenBrowser(Business.Connection connection, WebConnection webConnection, string url, WebBrowserApplication webBrowserApplication, OpenConnectionMode openConnectionMode)
        {
            // A null or empty URL returns null without any message.
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            try
            {
                // Credentials go into the URL only when basic authentication is enabled and both
                // the user name and the password are non-empty.
                if (webConnection != null && !string.IsNullOrEmpty(webConnection.UserName) && !string.IsNullOrEmpty(webConnection.Password) && webConnection.UseBasicAuthentication)
                {
                    url = InsertBasicAuthentication(url, webConnection.UserName, webConnection.Domain, webConnection.Password, webConnection.UrlEncodeBasicAuthentication);
                }

                var uri = new UriBuilder(new Uri(url));
                var processResult = uri.Uri.AbsoluteUri;
                // Computed for every browser, but only the Chrome branch reads it.
                var privateMode = WebBrowserManager.GetPrivateSessionMode(webConnection);

                // value holds the executable to start, and extraArgs collects space-terminated
                // arguments that are placed before the URL.
                string value = string.Empty;
                string extraArgs = string.Empty;

                switch (webBrowserApplication)
                {
                    case WebBrowserApplication.Safari:
                        OpenWithWebBrowserApplicationSafari(out value, ref extraArgs);
                        break;
                    case WebBrowserApplication.Firefox:
                        
                        var firefoxPath = InstallationPathService.GetFullPathForApplication(FIREFOX_APP_NAME);
                        // A path inside .Trash counts as not installed, the same as an empty or
                        // blank path. The same check guards Chrome and Opera.
                        if (string.IsNullOrEmpty(firefoxPath) || firefoxPath.Trim().Length == 0 || firefoxPath.Contains(".Trash"))
                        {
                            UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, FIREFOX_APP_NAME), showFix: false);
                            return null;
                        }
                        else
                        {
                            // Process.Start is given the binary inside the .app bundle, not the
                            // bundle folder.
                            value = NSBundle.FromPath(firefoxPath).ExecutablePath;
                        }

                        break;
                    case WebBrowserApplication.Chrome:

                        var chromePath = InstallationPathService.GetFullPathForApplication(GOOGLE_CHROME_APP_NAME);
                        if (string.IsNullOrEmpty(chromePath) || chromePath.Trim().Length == 0 || chromePath.Contains(".Trash"))
                        {
                            UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, GOOGLE_CHROME_APP_NAME), showFix: false);
                            return null;
                        }
                        else
                        {
                            value = NSBundle.FromPath(chromePath).ExecutablePath;
                        }

                        if (webConnection != null && webConnection.UseUserDataPath)
                        {
                            extraArgs += "--user-data-dir=\"" + webConnection.UserDataPath + "\" ";
                        }

                        // Only an explicit true adds incognito mode.
                        if (privateMode == true)
                        {
                            extraArgs += "--incognito ";

                        }

						// When TempConnectionData.Jetsocat is set, Chrome gets a PAC script. The
						// script sends only the host of connection.WebBrowserUrl through the
						// SOCKS5 proxy at connection.Web.ProxyUrl and ProxyPort and sends every
						// other host DIRECT.
						if (connection?.TempConnectionData.Jetsocat != null)
						{
							// If WebBrowserUrl is not an absolute URI, no proxy argument is added
							// and Chrome opens without one.
							if (Uri.TryCreate(connection.WebBrowserUrl, UriKind.Absolute, out Uri webUri))
							{
								var connectionScript = $"function FindProxyForURL(url, host) {{if (dnsDomainIs(host, '{webUri.DnsSafeHost}')) {{ return 'SOCKS5 {connection.Web.ProxyUrl}:{connection.Web.ProxyPort}';}} return 'DIRECT';}}";
								// The script is embedded as a base64 data URL, so no PAC file has
								// to exist on disk.
								string base64ScriptUrl = Convert.ToBase64String(Encoding.UTF8.GetBytes(connectionScript));
								extraArgs += $"--proxy-pac-url=data:application/x-javascript-config;base64,{base64ScriptUrl} ";
							}
						}
						break;
                    case WebBrowserApplication.Opera:
                        var operaPath = InstallationPathService.GetFullPathForApplication(OPERA_APP_NAME);
                        if (string.IsNullOrEmpty(operaPath) || operaPath.Trim().Length == 0 || operaPath.Contains(".Trash"))
                        {
                            UIService.ShowErrorMessage(string.Format(MsgResources.UnableToFindTheXApplicationMakeSureItSInstalled, OPERA_APP_NAME), showFix: false);
                            return null;
                        }
                        else
                        {
                            value = NSBundle.FromPath(operaPath).ExecutablePath;
                        }
                        break;
                    // Reached for Default and any other value. It asks NSWorkspace which
                    // application handles the URL and starts that bundle, and it sends Safari
                    // through the open command as the Safari case does.
                    default:
                        
						NSUrl url1 = NSUrl.FromString(processResult);
                        // NSUrl.FromString gives null for a string it cannot parse, and the else
                        // branch reports that.
                        if (url1 != null)
                        {
                            var bundle = NSBundle.FromUrl(NSWorkspace.SharedWorkspace.UrlForApplication(url1));
                            if (bundle.BundleIdentifier.Equals(SAFARI_IDENTIFIER, StringComparison.OrdinalIgnoreCase))
                            {
                                OpenWithWebBrowserApplicationSafari(out value, ref extraArgs);
                            }
                            else
                            {
                                value = bundle.ExecutablePath;
                            }
                        }
                        else
                        {
                            UIService.ShowErrorMessage(MsgResources.UnableToOpenTheUrl + processResult);
                            return null;
                        }
                        break;
                }

                // For Safari this runs "open -a <Safari path> <url>". For the other browsers it
                // runs the browser executable with its arguments and the URL last.
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(value, extraArgs + processResult);
                // A process is returned only for a direct launch. With open, the started process
                // is the launcher and not Safari, so none is kept.
                return connection == null
                    ? null
                    : new ConnectionResult(ConnectionType.WebBrowser, connection, openConnectionMode,
                        value.Equals("open") ? null : process,
                        BusinessSessionRecordingParameters.Get());
            }
            catch (Exception ex)
            {
                // The error is logged at info level and shown with the URL, and the method then
                // falls through to return null.
                LogManager.LogInfo(ex.ToString());
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToExecuteTheWebBrowserX, url));
            }

            return null;
        }

        public string InsertBasicAuthentication(string url, string userName, string domain, string password, bool urlEncode, ConnectionUserNameFormat usernameFormat = ConnectionUserNameFormat.Standard)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                return url;
            }
            else
            {
                var urlSection = Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult);
                if (!urlSection)
                {
                    UIService.ShowErrorMessage(MsgResources.UnableToAddBasicAuthenticationToUrlTheUrlIsInvalid);
                    return url;
                }
                else
                {
                    string authHttpValue;

                    if (usernameFormat == ConnectionUserNameFormat.Standard)
                    {
                        if (urlEncode || !string.IsNullOrEmpty(domain))
                        {
                            if (!string.IsNullOrEmpty(domain))
                            {
                                userName = domain + "\\" + userName;
                            }

                            authHttpValue = string.Format("{0}://{1}:{2}@{3}", uriResult.Scheme, WebUtility.UrlEncode(userName), WebUtility.UrlEncode(password), uriResult.Host);
                        }
                        else
                        {
                            // Without encoding, characters such as @ or : in the credentials are
                            // inserted as they are.
                            authHttpValue = string.Format("{0}://{1}:{2}@{3}", uriResult.Scheme, userName, password, uriResult.Host);
                        }
                    }
                    else
                    {
                        // Any other user name format is always encoded and never gets the domain
                        // prefix.
                        authHttpValue = string.Format("{0}://{1}:{2}@{3}", uriResult.Scheme, WebUtility.UrlEncode(userName), WebUtility.UrlEncode(password), uriResult.Host);
                    }
                    
                    // Default ports such as 443 for https or 80 for http are left out, and any
                    // other port is kept.
                    if (!uriResult.IsDefaultPort)
                    {
                        authHttpValue += ":" + uriResult.Port;
                    }

                    authHttpValue += uriResult.PathAndQuery;

                    return authHttpValue;
                }
            }
        }
        
        /// <summary>
        /// Sets the command to the macOS open launcher and appends "-a &lt;Safari path&gt; " to the
        /// arguments already collected, so the caller's URL follows it.
        /// </summary>
        static void OpenWithWebBrowserApplicationSafari(out string command, ref string commandArguments)
        {
            command = "open";
            commandArguments += "-a " + InstallationPathService.GetFullPathForApplication(SAFARI_APP_NAME) + " ";
        }
    }
}
