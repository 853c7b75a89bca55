// Stand-in for macOS's UniformTypeIdentifiers framework (host): the namespace the files import.
// Only the members that the project's files call.
namespace UniformTypeIdentifiers
{
	public class UTType
	{
	}
}
