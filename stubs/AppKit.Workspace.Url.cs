// Stand-in for macOS's AppKit (host): NSWorkspace finds the application that opens a URL, as Launch Services does: the
// first bundle in ApplicationDirectories whose Info.plist names the URL's scheme among its CFBundleURLSchemes.
using Foundation;

namespace AppKit
{
	public partial class NSWorkspace
	{
		public NSUrl UrlForApplication(NSUrl url)
		{
			var scheme = new Uri(url.AbsoluteString).Scheme;
			// Any string in the CFBundleURLTypes array counts here, not only the
			// CFBundleURLSchemes entries that macOS matches.
			var bundle = ApplicationDirectories.Where(Directory.Exists).SelectMany(d => Directory.GetDirectories(d, "*.app")).Order()
				.FirstOrDefault(b => NSBundle.InfoDictionary(b)?.Elements("key").FirstOrDefault(k => k.Value == "CFBundleURLTypes")?.ElementsAfterSelf().FirstOrDefault()
					?.Descendants("string").Any(s => string.Equals(s.Value, scheme, StringComparison.OrdinalIgnoreCase)) == true);
			return bundle == null ? null : NSUrl.FromFilename(bundle);
		}
	}
}
