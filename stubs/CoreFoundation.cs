// Stand-in for macOS's CoreFoundation framework (host). The library's files import the namespace; the C functions
// they call are bound by the library itself (Daldevel.RemoteConnections.CoreFoundation).
// Only the members that the project's files call.
namespace CoreFoundation
{
	public partial class CFString
	{
	}
}
