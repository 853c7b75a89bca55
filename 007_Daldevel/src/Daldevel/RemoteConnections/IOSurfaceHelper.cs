using Foundation;
using IOSurface;
using ObjCRuntime;
using System.Runtime.InteropServices;

namespace Daldevel.RemoteConnections;

/// <summary>
/// Helper class that allows to use IOSurface functionality
/// </summary>
public static class IOSurfaceHelper
{
    /// <summary>
    /// Constant values for keys to use for different surface properties.
    /// </summary>
    public static readonly NSString kIOSurfaceWidth = new NSString("IOSurfaceWidth");
    /// <summary>
    /// Constant values for keys to use for different surface properties.
    /// </summary>
    public static readonly NSString kIOSurfaceHeight = new NSString("IOSurfaceHeight");
    /// <summary>
    /// Constant values for keys to use for different surface properties.
    /// </summary>
    public static readonly NSString kIOSurfaceBytesPerElement = new NSString("IOSurfaceBytesPerElement");
    /// <summary>
    /// Constant values for keys to use for different surface properties.
    /// </summary>
    public static readonly NSString kIOSurfacePixelFormat = new NSString("IOSurfacePixelFormat");
    /// <summary>
    /// Constant values for keys to use for different surface properties.
    /// </summary>
    public static readonly NSString kIOSurfaceIsGlobal = new NSString("IOSurfaceIsGlobal");

    /// <summary>
    /// Get the ID (csid) of an IOSurface native object
    /// </summary>
    /// <param name="hSurface">Pointer to IOSurface object</param>
    /// <returns>Surface ID (csid) value</returns>
    public static uint GetSurfaceId(IntPtr hSurface)
    {
        // A null surface pointer gives id 0 without calling into IOSurface.
        if (hSurface == IntPtr.Zero)
        {
            return 0;
        }

        return IOSurfaceGetID(hSurface);
    }

    /// <summary>
    /// This import states Cdecl explicitly, while the other imports here use the default calling
    /// convention.
    /// </summary>
    [DllImport("/System/Library/Frameworks/IOSurface.framework/IOSurface", EntryPoint = "IOSurfaceGetID", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint IOSurfaceGetID(IntPtr handle);

    [DllImport("/System/Library/Frameworks/IOSurface.framework/IOSurface", EntryPoint = "IOSurfaceLookup")]
    private static extern IntPtr IOSurfaceLookup(uint csid);

    /// <summary>
    /// Maps a surface id back to a managed IOSurface. If the lookup yields a null pointer,
    /// GetNSObject gives null, and the cast passes that null through to the caller.
    /// </summary>
    public static IOSurface.IOSurface LookupSurface(uint csid)
    {
        return (IOSurface.IOSurface)Runtime.GetNSObject(IOSurfaceLookup(csid));
    }
}
