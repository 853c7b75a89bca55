/*
 * Configures outgoing HTTP objects from the single proxy option set in
 * OptionManager.Options.DefaultProxy. It reads that option set again on every call, so a changed
 * option affects the next request configured. Three entry points (WebRequest, WebClient,
 * HttpClientHandler) share one switch: System uses the operating system proxy, Direct uses no
 * proxy, and Custom builds a WebProxy from the stored address, port and bypass list. Both proxy
 * builders attach credentials from GetProxyNetworkCredential. Exceptions in the three apply
 * methods are logged and swallowed, so callers go on with whatever settings were in place when the
 * exception occurred.
 */
using System.Net;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class ProxyManager
{
    public static void ApplyProxy(WebRequest request)
    {
        // A null request is ignored quietly, with nothing logged.
        if (request is null)
        {
            return;
        }

        try
        {
            // Setting types other than the three handled here leave the request's proxy settings
            // as they were.
            switch (OptionManager.Options.DefaultProxy.ProxySettingType)
            {
                case ProxySettingType.System:
                    request.Proxy = GetDefaultWebProxy();
                    request.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Direct:
                    request.Proxy = null;
                    request.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Custom:
                    // Custom leaves UseDefaultCredentials unchanged, so authentication to the
                    // proxy depends on the credentials placed on the WebProxy itself.
                    request.Proxy = GetCustomWebProxy();
                    break;
            }
        }
        catch (Exception e)
        {
            // An exception, such as one from building a custom proxy with a bad address, is only
            // logged, and the request keeps its earlier proxy settings.
            LogManager.LogDebug(e, false, true);
        }
    }

    public static void ApplyProxy(WebClient client)
    {
        if (client is null)
        {
            return;
        }

        try
        {
            // This is the same mapping as the WebRequest overload, and the two switches must be
            // kept in step.
            switch (OptionManager.Options.DefaultProxy.ProxySettingType)
            {
                case ProxySettingType.System:
                    client.Proxy = GetDefaultWebProxy();
                    client.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Direct:
                    client.Proxy = null;
                    client.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Custom:
                    client.Proxy = GetCustomWebProxy();
                    break;
            }
        }
        catch (Exception e)
        {
            LogManager.LogDebug(e, false, true);
        }
    }

    public static HttpClientHandler CreateProxyHttpClientHandler()
    {
        // The handler is returned even when configuration fails, so this method does not return
        // null.
        var httpClient = new HttpClientHandler();

        try
        {
            switch (OptionManager.Options.DefaultProxy.ProxySettingType)
            {
                case ProxySettingType.System:
                    httpClient.Proxy = GetDefaultWebProxy();
                    httpClient.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Direct:
                    // UseProxy is also switched off because an HttpClientHandler with UseProxy
                    // true and Proxy null falls back to the system default proxy instead of
                    // connecting directly.
                    httpClient.UseProxy = false;
                    httpClient.Proxy = null;
                    httpClient.UseDefaultCredentials = true;
                    break;
                case ProxySettingType.Custom:
                    httpClient.Proxy = GetCustomWebProxy();
                    break;
            }
        }
        catch (Exception e)
        {
            LogManager.LogDebug(e, false, true);
        }

        return httpClient;
    }

    public static IWebProxy GetCustomWebProxy()
    {
        string address = OptionManager.Options.DefaultProxy.Address.AddPortToHost(OptionManager.Options.DefaultProxy.Port);

        IWebProxy proxy;
        if (!string.IsNullOrEmpty(OptionManager.Options.DefaultProxy.BypassList))
        {
            // Entries are split on ';' with no trimming, so a space after a separator stays part
            // of the next entry. WebProxy reads each entry as a regular expression.
            string[] bypassList = OptionManager.Options.DefaultProxy.BypassList.Split(new[] { ";" }, StringSplitOptions.None);
            // BypassOnLocal is passed in both branches, so local addresses skip the proxy whenever
            // that option is on.
            proxy = new WebProxy(address, OptionManager.Options.DefaultProxy.BypassOnLocal, bypassList);
        }
        else
        {
            proxy = new WebProxy(address, OptionManager.Options.DefaultProxy.BypassOnLocal);
        }

        proxy.Credentials = GetProxyNetworkCredential();

        return proxy;
    }

    public static IWebProxy GetDefaultWebProxy()
    {
        // Only the credentials of the operating system's configured proxy are replaced; its
        // address and bypass rules are kept.
        var proxy = WebRequest.GetSystemWebProxy();
        proxy.Credentials = GetProxyNetworkCredential();
        return proxy;
    }

    public static IWebProxy GetWebProxy()
    {
        // Unlike the apply methods, this switch has no try/catch, so errors from building a custom
        // proxy reach the caller. Direct and any other type return null.
        switch (OptionManager.Options.DefaultProxy.ProxySettingType)
        {
            case ProxySettingType.System:
                return GetDefaultWebProxy();
            case ProxySettingType.Custom:
                return GetCustomWebProxy();
            default:
                return null;
        }
    }

    private static NetworkCredential GetProxyNetworkCredential()
    {
        NetworkCredential credential;
        // When specific credentials are off, the default network credentials of the current
        // security context are used.
        if (OptionManager.Options.DefaultProxy.UseSpecificCredential)
        {
            credential = new NetworkCredential
            {
                Domain = OptionManager.Options.DefaultProxy.Domain,
                UserName = OptionManager.Options.DefaultProxy.UserName,
                Password = OptionManager.Options.DefaultProxy.Password
            };
        }
        else
        {
            credential = CredentialCache.DefaultNetworkCredentials;
        }

        return credential;
    }
}
