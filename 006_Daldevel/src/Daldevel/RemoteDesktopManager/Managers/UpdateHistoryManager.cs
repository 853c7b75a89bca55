namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class UpdateHistoryManager
    {
        /// <summary>
        /// Notes the running version in the update history, then asks the updater to look for an update.
        /// </summary>
        public static void CheckForUpdate()
        {
            UpdateManager.UpdateHistory();
            UpdateManager.CheckForUpdateInternal();
        }
    }
}
