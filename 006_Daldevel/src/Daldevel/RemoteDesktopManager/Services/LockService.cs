using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class LockService : ILockService
    {
        public string ServiceName => "LockService";

        public bool IsLocked => LockManager.IsLocked;

        /// <summary>
        /// An application whose lock is set up (its password, or another way) starts locked.
        /// </summary>
        public void EnsureLockedIfNeeded()
        {
            if (LockManager.CanLockApplication)
            {
                LockManager.Lock(false, true);
            }
        }
    }
}
