// Stand-in for macOS's AppKit framework (host): the application object, its appearance and the running applications.
// Plain: Linux has no application bundles, so every process of this machine counts as a running application whose
// bundle identifier is its program name; Terminate ends the application's run, not the process.
// Only the members that the project's files call.
using System.Diagnostics;

namespace AppKit
{
	public class NSApplication : Foundation.NSObject
	{
		public static NSApplication SharedApplication { get; } = new NSApplication();

		public NSAppearance Appearance { get; set; }

		public bool Terminated { get; private set; }

		/// <summary>The application's windows are hidden (Hide), until it is activated again.</summary>
		public bool Hidden { get; private set; }

		public void Hide(Foundation.NSObject sender)
		{
			Hidden = true;
		}

		public void ActivateIgnoringOtherApps(bool flag)
		{
			Hidden = false;
		}

		public void Terminate(Foundation.NSObject sender)
		{
			Terminated = true;
		}
	}

	public class NSAppearance : Foundation.NSObject
	{
		public const string NameAqua = "NSAppearanceNameAqua";
		public const string NameDarkAqua = "NSAppearanceNameDarkAqua";

		public string Name { get; private set; }

		public static NSAppearance GetAppearance(string name) => new NSAppearance { Name = name };
	}

	[Flags]
	public enum NSApplicationActivationOptions : ulong
	{
		ActivateAllWindows = 1,
		ActivateIgnoringOtherWindows = 2,
	}

	public class NSRunningApplication : Foundation.NSObject
	{
		public int ProcessIdentifier { get; private set; }

		public bool Active { get; private set; }

		public static NSRunningApplication[] GetRunningApplications(string bundleIdentifier)
		{
			return Process.GetProcessesByName(bundleIdentifier).Select(p => new NSRunningApplication { ProcessIdentifier = p.Id }).ToArray();
		}

		public bool Activate(NSApplicationActivationOptions options)
		{
			Active = true;
			return true;
		}
	}
}
