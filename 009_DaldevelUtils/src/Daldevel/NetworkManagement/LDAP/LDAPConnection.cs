using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Net;

namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// A connection to a directory server over LDAP (v3): Connect opens it, LoadRootDSE reads the server's naming
    /// contexts, Bind signs in with Login and Password, Search reads entries (page by page when asked).
    /// </summary>
    public class LDAPConnection : IDisposable
    {
        private LdapConnection connection;

        public string Host { get; set; }

        public int Port { get; set; } = 389;

        public bool UseSSL { get; set; }

        /// <summary>
        /// The user: a distinguished name, or an account name that signs in as account@Domain when a domain is given.
        /// </summary>
        public string Login { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        /// <summary>
        /// The base of the directory's entries, as the root DSE names it (Active Directory's defaultNamingContext, else
        /// the first naming context).
        /// </summary>
        public string DefaultNamingContext { get; private set; } = string.Empty;

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        public LDAPResult Connect()
        {
            return Run(() =>
            {
                connection?.Dispose();
                connection = new LdapConnection(new LdapDirectoryIdentifier(Host, Port), null, AuthType.Anonymous) { Timeout = Timeout };
                connection.SessionOptions.ProtocolVersion = 3;
                connection.SessionOptions.SecureSocketLayer = UseSSL;
                connection.Bind();
            });
        }

        public LDAPResult LoadRootDSE()
        {
            return Run(() =>
            {
                var rootDSE = Search(string.Empty, LDAPScope.BASE, new LDAPFilter { FilterType = LDAPFilterType.Present, AttributeName = "objectClass" }, 0, new[] { "*", "+" });
                if (rootDSE.ResultCode != 0)
                    throw new LdapException(rootDSE.ResultCode, rootDSE.Message);

                var entry = rootDSE.Entries.FirstOrDefault();
                DefaultNamingContext = entry?.Properties["defaultNamingContext"].Value as string ?? entry?.Properties["namingContexts"].Value as string ?? string.Empty;
            });
        }

        public LDAPResult Bind()
        {
            return Run(() =>
            {
                var user = string.IsNullOrEmpty(Domain) || Login.Contains('=') || Login.Contains('@') ? Login : Login + "@" + Domain;
                connection.AuthType = AuthType.Basic;
                connection.Bind(new NetworkCredential(user, Password));
            });
        }

        /// <summary>
        /// The entries under the base that the filter takes, with the attributes named (all when none is); with a page
        /// size, the server hands them in pages of that many.
        /// </summary>
        public LDAPSearchResult Search(string baseDN, LDAPScope scope, LDAPFilter filter, int pageSize = 0)
        {
            return Search(baseDN, scope, filter, pageSize, null);
        }

        private LDAPSearchResult Search(string baseDN, LDAPScope scope, LDAPFilter filter, int pageSize, string[] attributes)
        {
            var entries = new List<LDAPEntry>();
            var request = new SearchRequest(baseDN, filter.ToString(), (SearchScope)scope, attributes);
            var paging = new PageResultRequestControl(pageSize);
            if (pageSize > 0)
                request.Controls.Add(paging);

            var result = Run(() =>
            {
                while (true)
                {
                    var response = (SearchResponse)connection.SendRequest(request, Timeout);
                    foreach (SearchResultEntry entry in response.Entries)
                    {
                        var attributeValues = new Dictionary<string, object[]>();
                        foreach (DirectoryAttribute attribute in entry.Attributes.Values)
                            attributeValues[attribute.Name] = attribute.GetValues(typeof(string));

                        entries.Add(new LDAPEntry(entry.DistinguishedName, attributeValues));
                    }

                    var page = response.Controls.OfType<PageResultResponseControl>().FirstOrDefault();
                    if (pageSize <= 0 || page == null || page.Cookie.Length == 0)
                        break;

                    paging.Cookie = page.Cookie;
                }
            });

            return new LDAPSearchResult(result.ResultCode, result.Message, entries);
        }

        private static LDAPResult Run(Action request)
        {
            try
            {
                request();
                return new LDAPResult(0, string.Empty);
            }
            catch (LdapException ex)
            {
                return new LDAPResult(ex.ErrorCode, ex.Message);
            }
            catch (DirectoryOperationException ex)
            {
                return new LDAPResult((int)ex.Response.ResultCode, ex.Message);
            }
        }

        public void Dispose()
        {
            connection?.Dispose();
        }
    }
}
