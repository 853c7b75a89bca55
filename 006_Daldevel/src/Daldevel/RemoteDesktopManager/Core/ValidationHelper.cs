using System;

namespace Daldevel.RemoteDesktopManager.Core
{
    public static class ValidationHelper
    {
        /// <summary>
        /// The value is an absolute http or https address.
        /// </summary>
        public static bool IsValidWebUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
