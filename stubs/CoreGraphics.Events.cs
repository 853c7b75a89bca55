// Stand-in for macOS CoreGraphics' (Quartz) event posting (host): an event source, keyboard events for a key code or a
// Unicode string, with their modifier flags, posted to the focused application. This machine has no window server, so
// the posted events are kept, in order, for a run to read (CGEvent.Posted).
namespace CoreGraphics
{
	public enum CGEventSourceStateID
	{
		Private = -1,
		CombinedSession = 0,
		HidSystem = 1,
	}

	public enum CGEventTapLocation
	{
		HID = 0,
	}

	[Flags]
	public enum CGEventFlags : ulong
	{
		Shift = 0x00020000,
		Control = 0x00040000,
		Alternate = 0x00080000,
		Command = 0x00100000,
	}

	public partial class CGEventSource
	{
		public CGEventSource(CGEventSourceStateID stateID)
		{
		}
	}

	public class CGEvent
	{
		private static readonly List<CGEvent> posted = new List<CGEvent>();

		private string unicodeString = string.Empty;

		public CGEvent(CGEventSource source, ushort virtualKey, bool keyDown)
		{
			VirtualKey = virtualKey;
			KeyDown = keyDown;
		}

		public ushort VirtualKey { get; }

		public bool KeyDown { get; }

		public CGEventFlags Flags { get; set; }

		public void SetUnicodeString(string value) => unicodeString = value;

		public string GetUnicodeString() => unicodeString;

		/// <summary>The events posted so far, in order.</summary>
		public static CGEvent[] Posted
		{
			get
			{
				lock (posted)
					return posted.ToArray();
			}
		}

		public static void Post(CGEvent evt, CGEventTapLocation location)
		{
			lock (posted)
				posted.Add(evt);
			CGEventSource.LastInputEvent = DateTime.Now;
		}
	}
}
