// Stand-in for macOS's Foundation framework (host): the main bundle - the program's folder, its identifier its program name.
// Only the members that the project's files call.
namespace Foundation
{
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle
		{
			BundlePath = AppContext.BaseDirectory,
			BundleIdentifier = System.Diagnostics.Process.GetCurrentProcess().ProcessName,
		};

		public string BundlePath { get; set; }

		public string BundleIdentifier { get; set; }
	}
}
