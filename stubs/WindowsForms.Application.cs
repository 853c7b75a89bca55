// Stand-in for the WinForms names that the macOS build takes from its compatibility layer (host): Application's
// culture (the current thread's) and DoEvents (runs what the main queue holds; here nothing waits). Only the members that
// the project's files call.
using System.Globalization;

namespace System.Windows.Forms
{
	public static class Application
	{
		public static CultureInfo CurrentCulture => CultureInfo.CurrentCulture;

		public static void DoEvents()
		{
		}
	}
}
