using System.Collections.Generic;
using Daldevel.Server.ApiWrapper.Models.NetworkDiscovery.Enums;

namespace Daldevel.Server.ApiWrapper.Models.NetworkDiscovery.Enums
{
    public enum AzureSearchMode { UsersAndGroups, Users, Groups }

    public enum AWSCredentialMode { CurrentUserStore, AccessKey }
}

namespace Daldevel.Server.NetworkDiscovery.Dto
{
    /// <summary>
    /// What an account discovery scans: containers, roles, cloud search modes and the scanner's options.
    /// </summary>
    public class ScanConfigurationDto
    {
        public List<string> Container { get; set; }

        public List<string> Roles { get; set; }

        public int? AzureSearchMode { get; set; }

        public AWSCredentialMode? AWSCredentialMode { get; set; }

        public Dictionary<string, string> ScanOptions { get; set; }
    }
}
