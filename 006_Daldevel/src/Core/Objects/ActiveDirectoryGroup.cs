using Daldevel.NetworkManagement.LDAP;

namespace Core.Objects
{
    /// <summary>
    /// A container of the domain (organizational unit, group or container), as its directory entry describes it; the
    /// description is read from the attribute named, else from "description".
    /// </summary>
    public class ActiveDirectoryGroup
    {
        public ActiveDirectoryGroup(LDAPEntry entry, string descriptionAttributeOverride)
        {
            DistinguishedName = entry.DistinguishedName;
            Name = (entry.Properties["ou"].Value ?? entry.Properties["cn"].Value) as string;
            Description = entry.Properties[string.IsNullOrEmpty(descriptionAttributeOverride) ? "description" : descriptionAttributeOverride].Value as string;
        }

        public string DistinguishedName { get; }

        public string Name { get; }

        public string Description { get; }
    }
}
