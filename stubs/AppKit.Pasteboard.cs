// Stand-in for macOS's AppKit pasteboard (host): the general pasteboard keeps the strings put on it, by type.
namespace AppKit
{
	public class NSPasteboard : Foundation.NSObject
	{
		public const string NSPasteboardTypeString = "public.utf8-plain-text";

		private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard();

		public string GetStringForType(string type)
		{
			lock (strings)
				return strings.TryGetValue(type, out var value) ? value : null;
		}

		public nint ClearContents()
		{
			lock (strings)
				strings.Clear();
			// Always 0 here; AppKit returns the pasteboard's new change count.
			return 0;
		}

		public bool SetStringForType(string value, string type)
		{
			lock (strings)
				strings[type] = value;
			return true;
		}
	}
}
