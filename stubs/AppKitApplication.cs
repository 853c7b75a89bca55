// Stand-in for macOS's AppKit (host): the application, its delegate, view controllers and the workspace.
// NSApplication.Main makes the delegate registered as "AppDelegate" in the program, calls its DidFinishLaunching and
// returns once Terminate is called. The workspace reports each process of this machine that ends.
// Only the members that the project's files call.
using System.Diagnostics;
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching(NSNotification notification)
		{
		}
	}

	public class NSApplication : NSObject
	{
		readonly ManualResetEventSlim terminated = new();

		public static NSApplication SharedApplication { get; } = new NSApplication();

		public NSApplicationDelegate Delegate { get; set; }

		public static void Init()
		{
		}

		public static void Main(string[] args)
		{
			var type = Assembly.GetEntryAssembly()!.GetTypes().First(t => typeof(NSApplicationDelegate).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>()?.Name == "AppDelegate");
			SharedApplication.Delegate = (NSApplicationDelegate)Activator.CreateInstance(type);
			SharedApplication.Delegate.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", SharedApplication, null));
			SharedApplication.terminated.Wait();
		}

		public void Terminate(NSObject sender) => terminated.Set();
	}

	public class NSViewController : NSObject
	{
		protected NSViewController(NativeHandle handle) : base(handle)
		{
		}
	}
}
