// Stand-in for macOS's Foundation framework (host): the shared cookie store, which the web views fill from the pages
// they load and read back for the addresses they ask.
using System.Net;

namespace Foundation
{
	public class NSHttpCookie : NSObject
	{
		internal NSHttpCookie(Cookie cookie) => Cookie = cookie;

		internal Cookie Cookie { get; }

		public string Name => Cookie.Name;

		public string Value => Cookie.Value;

		public string Domain => Cookie.Domain;

		public string Path => Cookie.Path;

		public bool IsSecure => Cookie.Secure;
	}

	public class NSHttpCookieStorage : NSObject
	{
		public static NSHttpCookieStorage SharedStorage { get; } = new NSHttpCookieStorage();

		internal CookieContainer Container { get; } = new CookieContainer();

		public NSHttpCookie[] CookiesForUrl(NSUrl url) => Container.GetCookies(new Uri(url.AbsoluteString)).Select(c => new NSHttpCookie(c)).ToArray();

		public void SetCookie(NSHttpCookie cookie) => Container.Add(cookie.Cookie);
	}
}
