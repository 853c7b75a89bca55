using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The sections of the entry settings that can be customized; on this platform callers always
    /// get an empty array.
    /// </summary>
    public static class ConnectionSettingsSectionManager
    {
        /// <summary>
        /// The sections of the entry settings that the app offers to customize; this platform offers none.
        /// </summary>
        public static ConnectionSettingsCategoryEntity[] ConnectionSettingsCategories => Array.Empty<ConnectionSettingsCategoryEntity>();
    }
}
