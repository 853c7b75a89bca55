// Stand-in for macOS's AppKit framework(host): the keyboard modifier flags of an event.
// Only the members that the project's files call.
namespace AppKit
{
	[Flags]
	public enum NSEventModifierMask : ulong
	{
		AlternateKeyMask = 1 << 19,
		CommandKeyMask = 1 << 20
	}
}
