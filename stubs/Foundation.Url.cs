// Stand-in for macOS's Foundation framework (host): URLs and URL requests, plain values read back.
namespace Foundation
{
	public class NSUrl : NSObject
	{
		public NSUrl(string urlString) => AbsoluteString = urlString;

		public string AbsoluteString { get; }

		public string Path => new Uri(AbsoluteString).LocalPath;

		/// <summary>The URL of a well-formed absolute address; null otherwise.</summary>
		public static NSUrl FromString(string s) => Uri.IsWellFormedUriString(s, UriKind.Absolute) ? new NSUrl(s) : null;

		public static NSUrl FromFilename(string path) => new NSUrl(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);

		public override string ToString() => AbsoluteString;
	}

	public class NSUrlRequest : NSObject
	{
		public NSUrlRequest(NSUrl url) => Url = url;

		public NSUrl Url { get; }
	}
}
