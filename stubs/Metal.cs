// Stand-in for macOS's Metal framework (host): the system's GPU device. Plain: this machine offers no Metal device.
// Only the members that the project's files call.
namespace Metal
{
	public interface IMTLDevice
	{
	}

	public static class MTLDevice
	{
		public static IMTLDevice SystemDefault => null;
	}
}
