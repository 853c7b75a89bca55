// Stand-in for macOS's ApplicationServices framework (host): the accessibility check that the app calls by P/Invoke at
// its macOS paths (the framework's and its HIServices sub-framework's). The function is in the stand-in's small C library
// (native/Carbon.c, libCarbon.so), which the Carbon stand-in's module points those paths at. Plain: a process is not
// trusted until the user grants it (ProcessTrusted plays the grant).
using System.Runtime.InteropServices;

namespace Stubs
{
	public static class ApplicationServices
	{
		public const string FrameworkPath = "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";

		public const string HIServicesPath = "/System/Library/Frameworks/ApplicationServices.framework/Frameworks/HIServices.framework/HIServices";

		/// <summary>The user grants (or takes back) the process's access to the accessibility features.</summary>
		public static bool ProcessTrusted
		{
			set => StubSetProcessTrusted(value ? 1 : 0);
		}

		[DllImport(Carbon.FrameworkPath)]
		static extern void StubSetProcessTrusted(int trusted);
	}
}
