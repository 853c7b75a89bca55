using System.Runtime.InteropServices;

namespace Daldevel.RemoteConnections;

/// <summary>
/// Set of helper methods for QuartzCore framework
/// </summary>
public class Quartz
{
    /// <summary>
    /// Zero clears all CGS debug options. EnableBeamSync passes it before turning deferred updates
    /// on.
    /// </summary>
    const int kCGSDebugOptionNone = 0;

    /// <summary>
    /// Bind CGSSetDebugOptions method from QuartzCore framework
    /// </summary>
    /// <param name="parameter">Debug option flags</param>
    [DllImport("/System/Library/Frameworks/QuartzCore.framework/QuartzCore", EntryPoint = "CGSSetDebugOptions")]
    private extern static void CGSSetDebugOptions(int parameter);

    /// <summary>
    /// Bind CGSDeferredUpdates method from QuartzCore framework
    /// </summary>
    /// <param name="parameter">0 - to disable beam sync, 1 - to enable beam sync</param>
    [DllImport("/System/Library/Frameworks/QuartzCore.framework/QuartzCore", EntryPoint = "CGSDeferredUpdates")]
    private extern static void CGSDeferredUpdates(int parameter);

    /// <summary>
    /// Enable beam sync
    /// </summary>
    public static void EnableBeamSync()
    {
        // Debug options are reset first, then deferred updates are enabled with 1.
        CGSSetDebugOptions(kCGSDebugOptionNone);
        CGSDeferredUpdates(1);
    }

    /// <summary>
    /// Disable beam sync
    /// </summary>
    public static void DisableBeamSync()
    {
        // This mirrors EnableBeamSync in the same order: first a non-zero debug option flag, then
        // 0 to CGSDeferredUpdates.
        CGSSetDebugOptions(0x08000000);
        CGSDeferredUpdates(0);
    }
}
