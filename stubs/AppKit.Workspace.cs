// Stand-in for macOS's AppKit framework (host): NSWorkspace, which finds an installed application by its name.
// Plain: an address to open is only kept; the application bundles ("<name>.app") are looked for in the folders of ApplicationDirectories.
// Only the members that the project's files call.
namespace AppKit
{
	public class NSWorkspace : Foundation.NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public List<string> ApplicationDirectories { get; } = new() { "/Applications", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Applications") };

		/// <summary>The addresses that the workspace was asked to open (in the user's browser); nothing is opened.</summary>
		public List<Foundation.NSUrl> OpenedUrls { get; } = new();

		public bool OpenUrl(Foundation.NSUrl url)
		{
			OpenedUrls.Add(url);
			return true;
		}

		public string FullPathForApplication(string appName)
		{
			var bundle = appName.EndsWith(".app") ? appName : appName + ".app";
			return ApplicationDirectories.Select(d => Path.Combine(d, bundle)).FirstOrDefault(Directory.Exists);
		}
	}
}
