// Stand-in for macOS's CoreFoundation framework (host). The library's files import the namespace; the C functions
// they call are bound by the library itself (Daldevel.RemoteConnections.CoreFoundation).
// Only the members that the project's files call.
namespace CoreFoundation
{
	public partial class CFString
	{
	}
}

namespace CoreFoundation
{
	/// <summary>A dispatch queue; the main queue runs what it is given off the caller's thread, as the main thread would
	/// later.</summary>
	public class DispatchQueue
	{
		public static DispatchQueue MainQueue { get; } = new DispatchQueue();

		public void DispatchAsync(Action action) => Task.Run(action);
	}
}
