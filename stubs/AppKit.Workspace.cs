// Stand-in for macOS's AppKit (host): NSWorkspace, which finds an installed application by its name, reports each
// process that ends, and posts the workspace's notifications (the computer goes to sleep, wakes up); the window that
// hosts a sheet. Plain: an address to open is only kept; the application bundles ("<name>.app") are looked for in the folders of ApplicationDirectories;
// nothing sleeps here: the run posts the sleep and wake notifications itself. Only the members that the project's files call.
using Foundation;

namespace AppKit
{
	public class NSWindow : NSResponder
	{
		/// <summary>Windows that are closed are released as AppKit tracks them (kept as set).</summary>
		public static bool TrackReleasedWhenClosed { get; set; }
	}

	/// <summary>Posts NSWorkspaceDidTerminateApplicationNotification, with the process's id, for each process that ends
	/// once its notification center is in use.</summary>
	public partial class NSWorkspace : NSObject
	{
		public const string WillSleepNotification = "NSWorkspaceWillSleepNotification";
		public const string DidWakeNotification = "NSWorkspaceDidWakeNotification";

		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		readonly Lazy<NSNotificationCenter> notificationCenter;

		public NSNotificationCenter NotificationCenter => notificationCenter.Value;

		/// <summary>The notification center is made at its first use, which starts the watch from the processes running then.</summary>
		NSWorkspace() => notificationCenter = new Lazy<NSNotificationCenter>(() => {
			var running = Running();
			new Thread(() => Watch(running)) { IsBackground = true }.Start();
			return new NSNotificationCenter();
		});

		void Watch(HashSet<int> running)
		{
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
			var processes = System.Diagnostics.Process.GetProcesses();
			var ids = processes.Select(p => p.Id).ToHashSet();
			foreach (var process in processes)
				process.Dispose();
			return ids;
		}

		public List<string> ApplicationDirectories { get; } = new() { "/Applications", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Applications") };

		/// <summary>The addresses that the workspace was asked to open (in the user's browser); nothing is opened.</summary>
		public List<NSUrl> OpenedUrls { get; } = new();

		public bool OpenUrl(NSUrl url)
		{
			OpenedUrls.Add(url);
			return true;
		}

		public string FullPathForApplication(string appName)
		{
			var bundle = appName.EndsWith(".app") ? appName : appName + ".app";
			return ApplicationDirectories.Select(d => Path.Combine(d, bundle)).FirstOrDefault(Directory.Exists);
		}

		public static class Notifications
		{
			public static NSObject ObserveWillSleep(EventHandler<NSNotificationEventArgs> handler) => Observe(WillSleepNotification, handler);

			public static NSObject ObserveDidWake(EventHandler<NSNotificationEventArgs> handler) => Observe(DidWakeNotification, handler);

			static NSObject Observe(string name, EventHandler<NSNotificationEventArgs> handler)
				=> SharedWorkspace.NotificationCenter.AddObserver(new NSString(name), n => handler(null, new NSNotificationEventArgs(n)));
		}
	}
}
