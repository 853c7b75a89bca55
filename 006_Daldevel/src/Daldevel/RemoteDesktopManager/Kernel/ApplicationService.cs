namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The application service as the managers call it.
    /// </summary>
    public static class ApplicationService
    {
        /// <summary>
        /// The program is Remote Desktop Manager, not one of the maker's other programs built from these sources: the
        /// app here starts as Remote Desktop Manager (its descriptor is RemoteDesktopManagerDescriptor).
        /// </summary>
        public static bool IsRemoteDesktopManager => true;
    }
}
