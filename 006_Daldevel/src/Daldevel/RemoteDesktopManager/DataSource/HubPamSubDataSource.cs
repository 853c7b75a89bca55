using System;

namespace Daldevel.RemoteDesktopManager.DataSource
{
    /// <summary>
    /// The privileged-access part of a Hub data source: the entry that holds the default PowerShell settings of its
    /// privileged accounts has this fixed ID.
    /// </summary>
    public class HubPamSubDataSource
    {
        public static readonly Guid DefaultPAMPowerShellSettingsId = new Guid("2AB5B7E4-0F8A-4F59-8A55-21D7D0B7C0A1");
    }
}
