// Stand-in for macOS's AppKit framework (host): a menu item's title and key equivalent (its shortcut), kept as set.
// Only the members that the project's files call.
namespace AppKit
{
	public class NSMenuItem : Foundation.NSObject
	{
		public NSMenuItem(string title, string keyEquivalent = "")
		{
			Title = title;
			KeyEquivalent = keyEquivalent;
		}

		public string Title { get; set; }

		public string KeyEquivalent { get; set; }

		public NSEventModifierMask KeyEquivalentModifierMask { get; set; }
	}
}
