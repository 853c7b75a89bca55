// Stand-in for macOS's Carbon framework (host): the app calls it by P/Invoke at its macOS path. The functions are the small
// C library built from native/Carbon.c with the stand-in (libCarbon.so); this module points the macOS paths of the
// frameworks that library plays (Carbon's, ApplicationServices' and its HIServices') at it, and PressHotKey plays the
// user pressing a global hotkey.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace Stubs
{
	public static class Carbon
	{
		public const string FrameworkPath = "/System/Library/Frameworks/Carbon.framework/Carbon";

		/// <summary>A P/Invoke at the macOS path of Carbon, ApplicationServices or HIServices loads the stand-in's C library.</summary>
		[ModuleInitializer]
		internal static void RedirectFramework()
		{
			AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) =>
				name is FrameworkPath or ApplicationServices.FrameworkPath or ApplicationServices.HIServicesPath ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libCarbon.so")) : IntPtr.Zero;
		}

		/// <summary>The user presses the key combination (Carbon's modifier values): the handler's answer, or -9874 when
		/// the combination is not registered.</summary>
		public static int PressHotKey(uint keyCode, uint carbonModifiers) => StubPressHotKey(keyCode, carbonModifiers);

		[DllImport(FrameworkPath)]
		static extern int StubPressHotKey(uint keyCode, uint modifiers);
	}
}
