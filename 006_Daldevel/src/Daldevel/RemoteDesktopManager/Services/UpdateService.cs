/*
 * Exposes update checks and update history through IUpdateService by forwarding each call to a
 * static manager. Every call goes to UpdateManager except CheckForUpdate.
 */
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class UpdateService : IUpdateService
    {
        public string ServiceName => "UpdateService";

        public void CheckForUpdate()
        {
            // Routed to UpdateHistoryManager, while every other member here uses UpdateManager.
            UpdateHistoryManager.CheckForUpdate();
        }

        public (bool, Version) IsRunningOutdatedVersion()
        {
            // Returns the manager's tuple as is: a flag and a Version.
            return UpdateManager.IsRunningOutdatedVersion();
        }

        public UpdateHistory GetUpdateHistory()
        {
            return UpdateManager.GetUpdateHistory();
        }

        public void CheckForUpdateAsync()
        {
            UpdateManager.CheckForUpdateAsync();
        }

        public void CheckForUpdateInBackground()
        {
            UpdateManager.CheckForUpdateInBackground();
        }

        public void CheckForUpdateInternal()
        {
            UpdateManager.CheckForUpdateInternal();
        }

        public bool CheckForUpdateInformation()
        {
            return UpdateManager.CheckForUpdateInformation();
        }
    }
}
