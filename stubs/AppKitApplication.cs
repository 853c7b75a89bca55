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

	/// <summary>Posts NSWorkspaceDidTerminateApplicationNotification, with the process's id, for each process that ends.</summary>
	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public NSNotificationCenter NotificationCenter { get; } = new NSNotificationCenter();

		NSWorkspace() => new Thread(Watch) { IsBackground = true }.Start();

		void Watch()
		{
			var running = Running();
			while (true) {
				Thread.Sleep(200);
				var now = Running();
				foreach (var id in running.Except(now))
					NotificationCenter.Post(new NSNotification("NSWorkspaceDidTerminateApplicationNotification", this,
						NSDictionary.FromObjectAndKey(NSNumber.FromInt32(id), new NSString("NSApplicationProcessIdentifier"))));
				running = now;
			}
		}

		static HashSet<int> Running()
		{
			var processes = Process.GetProcesses();
			var ids = processes.Select(p => p.Id).ToHashSet();
			foreach (var process in processes)
				process.Dispose();
			return ids;
		}
	}
}
