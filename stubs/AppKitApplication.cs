// Stand-in for macOS's AppKit (host): the application, its delegate and appearance, view controllers, the running
// applications (Linux has no application bundles: every process of this machine counts as a running application whose
// bundle identifier is its program name; a .NET program run by the `dotnet` host is named by its assembly).
// NSApplication.Main makes the delegate registered as "AppDelegate" in the program, calls its DidFinishLaunching and,
// as macOS does, ends the process (with Environment.ExitCode) once Terminate is called (which calls the delegate's
// WillTerminate first, once). This machine's way to quit an application without a window, the terminal's interrupt
// (SIGINT) or SIGTERM, is macOS's Quit: Terminate, which reaches the application as through its main run loop, once
// DidFinishLaunching has returned, or at once while a modal session runs (a window that waits for the user, as the lock
// screen), through the modal session's run loop; one taken there while DidFinishLaunching runs ends the process itself,
// as macOS's terminate does. The workspace reports each process of this machine that ends.
// Only the members that the project's files call.
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching(NSNotification notification)
		{
		}

		public virtual void WillTerminate(NSNotification notification)
		{
		}
	}

	public class NSApplication : NSObject
	{
		readonly ManualResetEventSlim launched = new();
		readonly ManualResetEventSlim modal = new();
		readonly ManualResetEventSlim terminated = new();
		int terminating;

		public static NSApplication SharedApplication { get; } = new NSApplication();

		public NSApplicationDelegate Delegate { get; set; }

		public NSAppearance Appearance { get; set; }

		/// <summary>The appearance in effect: the application's own, else the system's (Light here).</summary>
		public NSAppearance EffectiveAppearance => Appearance ?? NSAppearance.GetAppearance(NSAppearance.NameAqua);

		public bool Terminated { get; private set; }

		/// <summary>The application's windows are hidden (Hide), until it is activated again.</summary>
		public bool Hidden { get; private set; }

		public void Hide(NSObject sender)
		{
			Hidden = true;
		}

		public void ActivateIgnoringOtherApps(bool flag)
		{
			Hidden = false;
		}

		public static void Init()
		{
		}

		public static void Main(string[] args)
		{
			var type = Assembly.GetEntryAssembly()!.GetTypes().First(t => typeof(NSApplicationDelegate).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>()?.Name == "AppDelegate");
			SharedApplication.Delegate = (NSApplicationDelegate)Activator.CreateInstance(type);
			using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, Quit);
			using var termination = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Quit);
			SharedApplication.Delegate.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", SharedApplication, null));
			SharedApplication.launched.Set();
			SharedApplication.terminated.Wait();
			Environment.Exit(Environment.ExitCode);
		}

		static void Quit(PosixSignalContext context)
		{
			context.Cancel = true;
			Task.Run(() =>
			{
				WaitHandle.WaitAny([SharedApplication.launched.WaitHandle, SharedApplication.modal.WaitHandle]);
				SharedApplication.Terminate(SharedApplication);
				if (!SharedApplication.launched.IsSet)
					Environment.Exit(Environment.ExitCode);
			});
		}

		public nint BeginModalSession(NSWindow window)
		{
			modal.Set();
			// Every window gets the same session, 1, here; AppKit hands out a new session for each
			// call.
			return 1;
		}

		public void EndModalSession(nint session)
		{
			modal.Reset();
		}

		public void Terminate(NSObject sender)
		{
			// The delegate is not asked ApplicationShouldTerminate here; AppKit asks it first and
			// may be refused.
			if (Interlocked.Exchange(ref terminating, 1) == 1)
				return;
			Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification", this, null));
			Terminated = true;
			terminated.Set();
		}
	}

	public class NSViewController : NSObject
	{
		protected NSViewController(NativeHandle handle) : base(handle)
		{
		}
	}

	public class NSAppearance : NSObject
	{
		public const string NameAqua = "NSAppearanceNameAqua";
		public const string NameDarkAqua = "NSAppearanceNameDarkAqua";

		public string Name { get; private set; }

		public static NSAppearance GetAppearance(string name) => new NSAppearance { Name = name };
	}

	[Flags]
	public enum NSApplicationActivationOptions : ulong
	{
		ActivateAllWindows = 1,
		ActivateIgnoringOtherWindows = 2,
	}

	public class NSRunningApplication : NSObject
	{
		public int ProcessIdentifier { get; private set; }

		public bool Active { get; private set; }

		public static NSRunningApplication CurrentApplication => new NSRunningApplication { ProcessIdentifier = Environment.ProcessId };

		public static NSRunningApplication[] GetRunningApplications(string bundleIdentifier)
		{
			return Process.GetProcesses().Where(p => ProgramName(p) == bundleIdentifier).Select(p => new NSRunningApplication { ProcessIdentifier = p.Id }).ToArray();
		}

		/// <summary>The process's program: "dotnet app.dll" (or "dotnet exec … app.dll") runs the program app.</summary>
		static string ProgramName(Process process)
		{
			if (process.ProcessName != "dotnet")
				return process.ProcessName;
			try
			{
				var assembly = File.ReadAllText($"/proc/{process.Id}/cmdline").Split('\0').Skip(1).FirstOrDefault(a => a.EndsWith(".dll"));
				return assembly == null ? process.ProcessName : Path.GetFileNameWithoutExtension(assembly);
			}
			catch (IOException)
			{
				return null;    // it ended meanwhile
			}
		}

		public bool Activate(NSApplicationActivationOptions options)
		{
			Active = true;
			// Always succeeds here, and nothing ever clears Active; macOS can refuse an
			// activation.
			return true;
		}
	}
}
