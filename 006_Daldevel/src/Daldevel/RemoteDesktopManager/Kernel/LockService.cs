using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The application's lock as the managers call it.
    /// </summary>
    public static class LockService
    {
        public static bool IsLocked => LockManager.IsLocked;

        /// <summary>
        /// An application that can be locked (its password, or another way, is set) starts locked.
        /// </summary>
        public static void EnsureLockedIfNeeded()
        {
            if (LockManager.CanLockApplication)
            {
                LockManager.Lock(false, true);
            }
        }
    }
}
