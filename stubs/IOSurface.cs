// Stand-in for macOS's IOSurface framework (host): a surface is a block of memory of the size its options ask for.
// Only the members that the project's files call.
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace IOSurface
{
	public enum IOSurfaceLockOptions : uint
	{
		ReadOnly = 1,
	}

	public class IOSurfaceOptions(NSDictionary dictionary)
	{
		public int Get(string key) => (int)((dictionary.ObjectForKey(new NSString(key)) as NSNumber)?.DoubleValue ?? 0);
	}

	public class IOSurface : NSObject
	{
		GCHandle self;
		int useCount;

		public IOSurface(IOSurfaceOptions options)
		{
			Width = options.Get("IOSurfaceWidth");
			Height = options.Get("IOSurfaceHeight");
			BytesPerElement = options.Get("IOSurfaceBytesPerElement");
			BytesPerRow = Width * BytesPerElement;
			AllocationSize = BytesPerRow * Height;
			BaseAddress = Marshal.AllocHGlobal(AllocationSize);
			self = GCHandle.Alloc(this, GCHandleType.Weak);
		}

		public NativeHandle Handle => new NativeHandle(GCHandle.ToIntPtr(self));
		public nint BaseAddress { get; private set; }
		public nint AllocationSize { get; }
		public nint BytesPerRow { get; }
		public nint BytesPerElement { get; }
		public nint Width { get; }
		public nint Height { get; }
		public bool InUse => useCount > 0;

		/// <summary>
		/// Lock and Unlock do nothing in this stub and always return 0, while macOS's IOSurface
		/// locks the surface for CPU access.
		/// </summary>
		public int Lock(IOSurfaceLockOptions options) => 0;

		public int Unlock(IOSurfaceLockOptions options) => 0;

		public void IncrementUseCount() => useCount++;

		public void DecrementUseCount() => useCount--;

		public override void Dispose()
		{
			if (BaseAddress != 0) {
				Marshal.FreeHGlobal(BaseAddress);
				BaseAddress = 0;
				self.Free();
			}
		}
	}
}
