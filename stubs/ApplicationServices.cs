// Stand-in for macOS's ApplicationServices (host): whether this process is trusted to control the computer through
// the accessibility features (AXIsProcessTrusted), which AppleScript needs to drive other applications. Not trusted
// unless the run grants it. Only the members that the project's files call.
namespace ApplicationServices
{
	public static class Accessibility
	{
		public static bool ProcessTrusted { get; set; }
	}
}
