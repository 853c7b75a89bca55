namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an Active Directory synchronizer names its domain controller: by its host (an LDAP URL is made of it), or by
    /// an LDAP URL of the domain.
    /// </summary>
    public enum ActiveDirectoryDomainType
    {
        Url,
        Domain
    }
}
