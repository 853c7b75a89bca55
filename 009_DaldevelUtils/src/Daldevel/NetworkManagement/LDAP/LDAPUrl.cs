/*
 * Splits an LDAP URL or bare host into security, host, port and DN by taking pieces off the string
 * in turn: the scheme from the front, the DN after the first slash, then the port after the last
 * colon.
 */
using System;

namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// An LDAP URL (ldap://host:port/dn or ldaps://...), or a bare host name; the port is 389, or 636 when secure,
    /// unless the URL names one.
    /// </summary>
    public class LDAPUrl
    {
        public LDAPUrl(string url)
        {
            url = url.Trim();
            // Without "://" the text is read as host[:port][/dn] and is not secure.
            var schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
            {
                IsSecure = url.Substring(0, schemeEnd).Equals("ldaps", StringComparison.OrdinalIgnoreCase);
                url = url.Substring(schemeEnd + 3);
            }

            var slash = url.IndexOf('/');
            if (slash >= 0)
            {
                // Percent escapes in the DN are decoded, so "dc%3Dexample" becomes "dc=example".
                DN = Uri.UnescapeDataString(url.Substring(slash + 1));
                url = url.Substring(0, slash);
            }

            var colon = url.LastIndexOf(':');
            Port = IsSecure ? 636 : 389;
            if (colon >= 0 && int.TryParse(url.Substring(colon + 1), out var port))
            {
                Port = port;
                url = url.Substring(0, colon);
            }

            Host = url;
        }

        public string Host { get; }

        public int Port { get; }

        public bool IsSecure { get; }

        public string DN { get; } = string.Empty;
    }
}
