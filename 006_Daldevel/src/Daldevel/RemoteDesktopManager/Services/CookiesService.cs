/*
 * Hands out a cookie container per URL by forwarding to the static CookiesManager; the class
 * itself keeps no state.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class CookiesService : ICookiesService
    {
        public string ServiceName => "CookiesService";

        public System.Net.CookieContainer GetCookieContainer(string url)
        {
            return CookiesManager.GetCookieContainer(url);
        }
    }
}
