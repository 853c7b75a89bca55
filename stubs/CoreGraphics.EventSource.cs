// Stand-in for macOS CoreGraphics' event source state (host, the window server): the seconds since the session's last
// input event. This machine has no window server and nobody at its keyboard: the last input event is the last one posted
// (CGEvent.Post) or the one that a run plays (LastInputEvent), else the start of the process.
namespace CoreGraphics
{
	public enum CGEventType : uint
	{
		Null = 0,
	}

	public partial class CGEventSource
	{
		/// <summary>The time of the last input event; a run plays one by setting it.</summary>
		public static DateTime LastInputEvent { get; set; } = DateTime.Now;

		/// <summary>The seconds since the last input event (of any type: the window server keeps one time here).</summary>
		public static double GetSecondsSinceLastEventType(CGEventSourceStateID stateID, CGEventType eventType) => (DateTime.Now - LastInputEvent).TotalSeconds;
	}
}
