using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The permission sets of a data source; those of the data sources in the build are known only by the name that a
    /// request carries.
    /// </summary>
    public static class PermissionSetManager
    {
        /// <summary>
        /// The name of a permission set, found by its ID, else the name given with it.
        /// </summary>
        public static string Get(Guid? permissionSetID, DataSourceSettings settings, string permissionSet)
        {
            return permissionSet;
        }
    }
}
