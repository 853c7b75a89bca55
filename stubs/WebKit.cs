// Stand-in for macOS's WebKit framework(host, a renderer): a web view that loads and renders nothing and has no
// script engine. The one script the project evaluates, `navigator.userAgent`, answers the view's user agent. Each script
// it is given is kept, in order, in EvaluatedScripts.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;

namespace WebKit
{
	public class WKWebViewConfiguration : NSObject
	{
	}

	public class WKWebView : NSObject
	{
		static readonly string defaultUserAgent = $"Mozilla/5.0({RuntimeInformation.OSDescription}) AppleWebKit/605.1.15(KHTML, like Gecko)";

		public WKWebView(CGRect frame, WKWebViewConfiguration configuration)
		{
			Frame = frame;
			Configuration = configuration;
		}

		public CGRect Frame { get; set; }

		public WKWebViewConfiguration Configuration { get; }

		public string CustomUserAgent { get; set; }

		public List<string> EvaluatedScripts { get; } = new();

		public Task<NSObject> EvaluateJavaScriptAsync(string javascript)
		{
			EvaluatedScripts.Add(javascript);
			return javascript == "navigator.userAgent"
				? Task.FromResult<NSObject>(new NSString(string.IsNullOrEmpty(CustomUserAgent) ? defaultUserAgent : CustomUserAgent))
				: Task.FromException<NSObject>(new NotSupportedException("The WebKit stand-in runs no scripts."));
		}
	}
}
