namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// How deep a search goes under its base entry: the entry itself, its children, or the whole subtree.
    /// </summary>
    public enum LDAPScope
    {
        BASE,
        ONELEVEL,
        SUBTREE
    }
}
