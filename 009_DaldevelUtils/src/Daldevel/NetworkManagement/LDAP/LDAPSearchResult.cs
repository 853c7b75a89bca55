using System.Collections.Generic;

namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// The entries that a search found, and how it ended.
    /// </summary>
    public class LDAPSearchResult : LDAPResult
    {
        public LDAPSearchResult(int resultCode, string message, List<LDAPEntry> entries) : base(resultCode, message)
        {
            Entries = entries;
        }

        public List<LDAPEntry> Entries { get; }
    }
}
