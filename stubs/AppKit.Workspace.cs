// Stand-in for macOS's AppKit (host): NSWorkspace, which finds an installed application by its name, and the
// workspace's notifications (the computer goes to sleep, wakes up), and the window that hosts a sheet.
// Plain: the application bundles ("<name>.app") are looked for in the folders of ApplicationDirectories; nothing
// sleeps here: the run posts the notifications itself. Only the members that the project's files call.
using Foundation;

namespace Foundation
{
	public class NSNotification : NSObject
	{
		public NSNotification(string name, NSObject obj) => (Name, Object) = (name, obj);

		public string Name { get; }

		public NSObject Object { get; }
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs(NSNotification notification) => Notification = notification;

		public NSNotification Notification { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		readonly List<(string Name, Action<NSNotification> Handler)> observers = new();

		public NSObject AddObserver(NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
		{
			lock (observers)
				observers.Add((aName.ToString(), notify));
			return new NSObject();
		}

		public void PostNotificationName(string aName, NSObject anObject)
		{
			Action<NSNotification>[] handlers;
			lock (observers)
				handlers = observers.Where(o => o.Name == aName).Select(o => o.Handler).ToArray();
			foreach (var handler in handlers)
				handler(new NSNotification(aName, anObject));
		}
	}
}

namespace AppKit
{
	public class NSWindow : NSResponder
	{
	}

	public class NSWorkspace : NSObject
	{
		public const string WillSleepNotification = "NSWorkspaceWillSleepNotification";
		public const string DidWakeNotification = "NSWorkspaceDidWakeNotification";

		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public NSNotificationCenter NotificationCenter { get; } = new NSNotificationCenter();

		public List<string> ApplicationDirectories { get; } = new() { "/Applications", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Applications") };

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
