// Stand-in for macOS's Foundation framework (host): an application bundle read from its folder, as NSBundle reads it:
// `Contents/Info.plist` (an XML property list) names its identifier and its program under `Contents/MacOS`.
using System.Xml.Linq;

namespace Foundation
{
	public partial class NSBundle
	{
		string path;

		public static NSBundle FromPath(string path) => Directory.Exists(path) ? new NSBundle { path = path } : null;

		public static NSBundle FromUrl(NSUrl url) => url == null ? null : FromPath(url.Path);

		string bundleIdentifier;

		/// <summary>The bundle's identifier, as its Info.plist names it; the main bundle's is the program's name (its entry
		/// assembly's, however it was started: by its own name or through `dotnet`).</summary>
		public string BundleIdentifier
		{
			get => bundleIdentifier ?? (path == null ? System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? System.Diagnostics.Process.GetCurrentProcess().ProcessName : InfoValue("CFBundleIdentifier"));
			set => bundleIdentifier = value;
		}

		public string ExecutablePath => InfoValue("CFBundleExecutable") is string name ? Path.Combine(path, "Contents", "MacOS", name) : null;

		internal static XElement InfoDictionary(string bundlePath)
		{
			var file = Path.Combine(bundlePath, "Contents", "Info.plist");
			return File.Exists(file) ? XDocument.Load(file).Root?.Element("dict") : null;
		}

		string InfoValue(string key)
			=> InfoDictionary(path)?.Elements("key").FirstOrDefault(k => k.Value == key)?.ElementsAfterSelf().FirstOrDefault()?.Value;
	}
}
