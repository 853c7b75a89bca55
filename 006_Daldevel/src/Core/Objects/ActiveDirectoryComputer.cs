using Daldevel.NetworkManagement.LDAP;

namespace Core.Objects
{
    /// <summary>
    /// A computer of the domain, as its directory entry describes it.
    /// </summary>
    public class ActiveDirectoryComputer
    {
        public ActiveDirectoryComputer(LDAPEntry entry)
        {
            DistinguishedName = entry.DistinguishedName;
            Name = entry.Properties["cn"].Value as string;
            DnsHostName = entry.Properties["dNSHostName"].Value as string;
            OperatingSystem = entry.Properties["operatingSystem"].Value as string;
            Description = entry.Properties["description"].Value as string;
        }

        public string DistinguishedName { get; }

        public string Name { get; }

        /// <summary>
        /// The computer's DNS name; the directory may have none for it.
        /// </summary>
        public string DnsHostName { get; }

        public string OperatingSystem { get; }

        public string Description { get; }
    }
}
