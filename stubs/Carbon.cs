// Stand-in for macOS's Carbon framework (host): the app calls it by P/Invoke at its macOS path. The functions are the small
// C library built from native/Carbon.c with the stand-in (libCarbon.so); this module points the macOS path at it for every
// assembly of the process, and PressHotKey plays the user pressing a global hotkey.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Stubs
{
	public static class Carbon
	{
		public const string FrameworkPath = "/System/Library/Frameworks/Carbon.framework/Carbon";

		[ModuleInitializer]
		internal static void RedirectFramework()
		{
			AppDomain.CurrentDomain.AssemblyLoad += (sender, args) => Redirect(args.LoadedAssembly);
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
				Redirect(assembly);
		}

		/// <summary>The user presses the key combination (Carbon's modifier values): the handler's answer, or -9874 when
		/// the combination is not registered.</summary>
		public static int PressHotKey(uint keyCode, uint carbonModifiers) => StubPressHotKey(keyCode, carbonModifiers);

		[DllImport(FrameworkPath)]
		static extern int StubPressHotKey(uint keyCode, uint modifiers);

		static void Redirect(Assembly assembly)
		{
			if (assembly.IsDynamic)
				return;
			try
			{
				NativeLibrary.SetDllImportResolver(assembly, (name, _, _) =>
					name == FrameworkPath ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libCarbon.so")) : IntPtr.Zero);
			}
			catch (InvalidOperationException)
			{
				// The assembly resolves its native libraries itself.
			}
		}
	}
}
