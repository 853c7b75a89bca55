/*
 * Exposes proxy settings through IProxyService for WebRequest objects, IWebProxy instances and
 * HttpClientHandler creation. Every call goes to the static ProxyManager, and no state is held
 * here.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Net;
using System.Net.Http;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ProxyService : IProxyService
    {
        public string ServiceName => nameof(ProxyService);

        public void ApplyProxy(WebRequest request)
        {
            ProxyManager.ApplyProxy(request);
        }

        public IWebProxy GetWebProxy()
        {
            return ProxyManager.GetWebProxy();
        }

        public IWebProxy GetCustomWebProxy()
        {
            return ProxyManager.GetCustomWebProxy();
        }

        public IWebProxy GetDefaultWebProxy()
        {
            return ProxyManager.GetDefaultWebProxy();
        }

        public HttpClientHandler CreateProxyHttpClientHandler()
        {
            return ProxyManager.CreateProxyHttpClientHandler();
        }
    }
}
