// Stand-in for macOS's ObjCRuntime (host): a native handle is a handle of the managed object it stands for.
// Only the members that the project's files call.
using System.Runtime.InteropServices;
using Foundation;

namespace ObjCRuntime
{
	public readonly struct NativeHandle
	{
		public NativeHandle(IntPtr handle) => Handle = handle;

		public IntPtr Handle { get; }

		public static NativeHandle Zero => default;

		public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);

		public static explicit operator IntPtr(NativeHandle value) => value.Handle;

		public static bool operator ==(NativeHandle left, NativeHandle right) => left.Handle == right.Handle;

		public static bool operator !=(NativeHandle left, NativeHandle right) => left.Handle != right.Handle;

		public override bool Equals(object obj) => obj is NativeHandle other && other.Handle == Handle;

		public override int GetHashCode() => Handle.GetHashCode();
	}

	/// <summary>The C library's dynamic loader; a string constant is an exported pointer to a C string.</summary>
	public static class Dlfcn
	{
		public static IntPtr dlopen(string path, int mode) => path == FoundationPath ? FoundationHandle : NativeLibrary.TryLoad(path, out var handle) ? handle : IntPtr.Zero;

		// macOS's Foundation is the stand-in itself: its string constants hold their own names.
		const string FoundationPath = "/System/Library/Frameworks/Foundation.framework/Foundation";
		static readonly IntPtr FoundationHandle = GCHandle.ToIntPtr(GCHandle.Alloc(FoundationPath));

		public static void dlclose(IntPtr handle)
		{
			if (handle != IntPtr.Zero && handle != FoundationHandle)
				NativeLibrary.Free(handle);
		}

		public static NSString GetStringConstant(IntPtr handle, string symbol) =>
			handle == FoundationHandle ? new NSString(symbol) : handle != IntPtr.Zero && NativeLibrary.TryGetExport(handle, symbol, out var address)
				? new NSString(Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(address))) : null;
	}

	public static partial class Runtime
	{
		public static NSObject GetNSObject(IntPtr handle) => handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle).Target as NSObject;
	}
}
