namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// The kinds of search filter of LDAP (RFC 4511).
    /// </summary>
    public enum LDAPFilterType
    {
        And,
        Or,
        Not,
        EqualityMatch,
        Substrings,
        GreaterOrEqual,
        LessOrEqual,
        Present,
        ApproxMatch,
        ExtensibleMatch
    }
}
