using System;
using System.Net;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The cookies that the app's web views keep, for the requests the app makes itself.
    /// </summary>
    public static class CookiesManager
    {
        /// <summary>
        /// A cookie container holding the cookies that the shared cookie store has for the address.
        /// </summary>
        public static CookieContainer GetCookieContainer(string url)
        {
            var container = new CookieContainer();
            foreach (NSHttpCookie cookie in NSHttpCookieStorage.SharedStorage.CookiesForUrl(new NSUrl(url)))
            {
                container.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain) { Secure = cookie.IsSecure });
            }

            return container;
        }
    }
}
