// Stand-in for macOS's Foundation framework (host): the process's view of the operating system - this machine's version
// and description. Only the members that the project's files call.
namespace Foundation
{
	public struct NSOperatingSystemVersion
	{
		public nint Major;
		public nint Minor;
		public nint PatchVersion;
	}

	public class NSProcessInfo : NSObject
	{
		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

		public NSOperatingSystemVersion OperatingSystemVersion
		{
			get
			{
				var version = Environment.OSVersion.Version;
				return new NSOperatingSystemVersion { Major = version.Major, Minor = version.Minor, PatchVersion = Math.Max(0, version.Build) };
			}
		}

		public string OperatingSystemVersionString => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
	}
}
