// Stand-in for macOS's ObjCRuntime(host): a native object's handle is a plain pointer-sized value.
// Only the members that the project's files call.
namespace ObjCRuntime
{
	public readonly struct NativeHandle
	{
		public NativeHandle(IntPtr handle) => Handle = handle;

		public IntPtr Handle { get; }

		public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);
	}
}
