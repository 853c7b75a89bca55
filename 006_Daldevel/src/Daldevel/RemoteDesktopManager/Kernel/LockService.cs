namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The application's lock as the managers call it: the lock service.
    /// </summary>
    public static class LockService
    {
        private static readonly Services.LockService service = new Services.LockService();

        public static bool IsLocked => service.IsLocked;

        public static void EnsureLockedIfNeeded()
        {
            service.EnsureLockedIfNeeded();
        }
    }
}
