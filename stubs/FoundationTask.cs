// Stand-in for macOS's Foundation (host): processes, pipes, notifications, this process and its bundle.
// NSTask runs a real process whose output comes through NSPipe/NSFileHandle, in a process group of its own as macOS's
// does (through setsid: the terminal's interrupt reaches the application, not its helper); a notification goes to its
// observers on the thread that posts it. Only the members that the project's files call.
using System.Diagnostics;
using System.Runtime.InteropServices;
using ObjCRuntime;

namespace Foundation
{
	public class NSNotification : NSObject
	{
		public NSNotification(string name, NSObject obj, NSDictionary userInfo)
		{
			Name = name;
			Object = obj;
			UserInfo = userInfo;
		}

		public string Name { get; }

		public NSObject Object { get; }

		public NSDictionary UserInfo { get; }
	}

	public class NSNotificationEventArgs : EventArgs
	{
		public NSNotificationEventArgs(NSNotification notification) => Notification = notification;

		public NSNotification Notification { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		readonly List<(NSObject Token, string Name, NSObject FromObject, Action<NSNotification> Handler)> observers = new();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

		/// <summary>Calls the handler with each notification of that name (from that object, if given).</summary>
		public NSObject AddObserver(NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
		{
			var token = new NSObject();
			lock (observers)
				observers.Add((token, aName.ToString(), fromObject, notify));
			return token;
		}

		/// <summary>Sends the observer the selector's message with each notification of that name (from that object, if given).</summary>
		public void AddObserver(NSObject observer, Selector aSelector, NSString aName, NSObject anObject)
			=> AddObserver(aName, notification => observer.Perform(aSelector.Name, [notification]), anObject);

		public void RemoveObservers(IEnumerable<NSObject> tokens)
		{
			lock (observers)
				observers.RemoveAll(observer => tokens.Contains(observer.Token));
		}

		public void PostNotificationName(string aName, NSObject anObject) => Post(new NSNotification(aName, anObject, null));

		internal void Post(NSNotification notification)
		{
			Action<NSNotification>[] handlers;
			lock (observers)
				handlers = observers.Where(observer => observer.Name == notification.Name && (observer.FromObject is null || observer.FromObject == notification.Object))
					.Select(observer => observer.Handler).ToArray();
			foreach (var handler in handlers)
				handler(notification);
		}
	}

	public struct NSOperatingSystemVersion
	{
		public nint Major;
		public nint Minor;
		public nint PatchVersion;
	}

	public class NSProcessInfo : NSObject
	{
		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

		/// <summary>The program's path, then its arguments.</summary>
		public string[] Arguments => global::System.Environment.GetCommandLineArgs();

		public int ProcessIdentifier => global::System.Environment.ProcessId;

		public NSOperatingSystemVersion OperatingSystemVersion
		{
			get
			{
				var version = global::System.Environment.OSVersion.Version;
				return new NSOperatingSystemVersion { Major = version.Major, Minor = version.Minor, PatchVersion = Math.Max(0, version.Build) };
			}
		}

		public string OperatingSystemVersionString => RuntimeInformation.OSDescription;

		public NSDictionary Environment
		{
			get {
				var environment = new NSMutableDictionary();
				foreach (System.Collections.DictionaryEntry variable in global::System.Environment.GetEnvironmentVariables())
					environment.Add(new NSString((string)variable.Key), new NSString((string)variable.Value));
				return environment;
			}
		}
	}

	/// <summary>The program's bundle: the folder that holds it.</summary>
	public partial class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle();

		public string BundlePath { get; set; } = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
	}

	public partial class NSMutableDictionary
	{
		public static NSMutableDictionary FromDictionary(NSDictionary source)
		{
			var copy = new NSMutableDictionary();
			foreach (var pair in source.Pairs)
				copy.Add(pair.Key, pair.Value);
			return copy;
		}

		public void SetValueForKey(NSObject value, NSString key) => SetObject(value, key);
	}

	public partial class NSData
	{
		GCHandle pinned;

		/// <summary>The bytes, pinned where they are for as long as the data lives.</summary>
		public IntPtr Bytes
		{
			get {
				lock (bytes) {
					if (!pinned.IsAllocated)
						pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				}
				return pinned.AddrOfPinnedObject();
			}
		}

		~NSData()
		{
			if (pinned.IsAllocated)
				pinned.Free();
		}
	}

	public class NSPipe : NSObject
	{
		public static NSPipe Create() => new NSPipe();

		public NSFileHandle ReadHandle { get; } = new NSFileHandle();
	}

	/// <summary>The read end of a pipe, once the task that writes to it has launched.</summary>
	public class NSFileHandle : NSObject
	{
		readonly TaskCompletionSource<Stream> stream = new();
		int ended;

		public static NSString ReadCompletionNotification { get; } = new NSString("NSFileHandleReadCompletionNotification");

		internal void Open(Stream source) => stream.TrySetResult(source);

		/// <summary>Waits for what comes next and returns it; empty at the end of the data.</summary>
		public NSData AvailableData()
		{
			var source = stream.Task.Result;
			var buffer = new byte[4096];
			int count;
			lock (stream)
				count = source.Read(buffer, 0, buffer.Length);
			return NSData.FromArray(buffer[..count]);
		}

		/// <summary>Reads on a thread of its own and posts what it read (the end of the data once) with the data under NSFileHandleNotificationDataItem.</summary>
		public void ReadInBackground() => new Thread(() => {
			var data = AvailableData();
			if (data.Length > 0 || Interlocked.Exchange(ref ended, 1) == 0)
				NSNotificationCenter.DefaultCenter.Post(new NSNotification(ReadCompletionNotification.ToString(), this, NSDictionary.FromObjectAndKey(data, new NSString("NSFileHandleNotificationDataItem"))));
		}) { IsBackground = true }.Start();
	}

	/// <summary>A real process: NSTaskDidTerminateNotification is posted when it ends.</summary>
	public class NSTask : NSObject
	{
		Process process;

		public static NSString DidTerminateNotification { get; } = new NSString("NSTaskDidTerminateNotification");

		public string LaunchPath { get; set; }

		public string[] Arguments { get; set; }

		public NSDictionary Environment { get; set; }

		public NSObject StandardOutput { get; set; }

		public NSObject StandardError { get; set; }

		public bool IsRunning => process is { HasExited: false };

		public int ProcessIdentifier => process?.Id ?? 0;

		public void Launch()
		{
			var info = new ProcessStartInfo("setsid") { UseShellExecute = false, RedirectStandardOutput = StandardOutput is NSPipe, RedirectStandardError = StandardError is NSPipe };
			info.ArgumentList.Add(LaunchPath);
			foreach (var argument in Arguments ?? [])
				info.ArgumentList.Add(argument);
			if (Environment != null) {
				info.Environment.Clear();
				foreach (var pair in Environment.Pairs)
					info.Environment[pair.Key.ToString()] = pair.Value?.ToString();
			}
			process = new Process { StartInfo = info, EnableRaisingEvents = true };
			process.Exited += (sender, e) => NSNotificationCenter.DefaultCenter.Post(new NSNotification(DidTerminateNotification.ToString(), this, null));
			process.Start();
			(StandardOutput as NSPipe)?.ReadHandle.Open(process.StandardOutput.BaseStream);
			(StandardError as NSPipe)?.ReadHandle.Open(process.StandardError.BaseStream);
		}

		/// <summary>Asks the process to end (SIGTERM).</summary>
		public void Terminate() => kill(process.Id, 15);

		[DllImport("libc")]
		static extern int kill(int pid, int signal);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				process?.Dispose();
			base.Dispose(disposing);
		}
	}
}
