using System.Runtime.InteropServices;

namespace Daldevel.RemoteConnections;

/// <summary>
/// Bindings for CoreFoundation framework
/// </summary>
public class CoreFoundation
{
    /// <summary>
    /// The value of kCFNumberSInt32Type
    /// </summary>
    public static readonly int kCFNumberSInt32Type = 3;

    /// <summary>
    /// Binding for CFNumberGetValue function
    /// </summary>
    /// <param name="number"></param>
    /// <param name="type"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFNumberGetValue")]
    public static extern int CFNumberGetValue(IntPtr number, int type, out int val);

    /// <summary>
    /// Binding for CFRelease function
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFRelease")]
    public static extern int CFRelease(IntPtr obj);

    /// <summary>
    /// Binding for CFSetGetCount function
    /// </summary>
    /// <param name="setRef"></param>
    /// <returns></returns>
    [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFSetGetCount")]
    public static extern int CFSetGetCount(IntPtr setRef);

    /// <summary>
    /// Binding for CFSetGetValues function
    /// </summary>
    /// <param name="setRef"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFSetGetValues")]
    public static extern int CFSetGetValues(IntPtr setRef, IntPtr values);
}
