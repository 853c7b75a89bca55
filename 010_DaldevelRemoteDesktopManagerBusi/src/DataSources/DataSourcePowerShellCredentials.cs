using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The credentials with which a PowerShell session opens a data source.
    /// </summary>
    public class DataSourcePowerShellCredentials
    {
        public Guid DataSourceID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
