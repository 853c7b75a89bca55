using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The domain of a user name written DOMAIN\user or user@domain.
    /// </summary>
    public static class DomainManager
    {
        public static bool ContainsDomain(string username)
        {
            return SplitDomainAndUserName(username, out _, out _);
        }

        public static string EnsureDomain(string userName, string domain)
        {
            // An empty name or domain, or a name that already has a domain in either form, comes
            // back unchanged; otherwise domain "CORP" and name "svc" give "CORP\svc".
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(domain) || ContainsDomain(userName))
            {
                return userName;
            }

            return domain + "\\" + userName;
        }

        public static string GetDomain(string userName)
        {
            SplitDomainAndUserName(userName, out _, out string domain);
            return domain;
        }

        /// <summary>
        /// The full name of a local account (the first field of its comment in the system's account list), else empty.
        /// </summary>
        public static string GetUserFullName(string domain, string username)
        {
            const string passwd = "/etc/passwd";
            username = TrimDomain(username);
            if (string.IsNullOrEmpty(username) || !File.Exists(passwd))
            {
                return string.Empty;
            }

            // Each line is split on colons and only lines with more than four fields are
            // considered, so index 4 exists; for "svc:x:501:20:Service
            // Account,,,:/home/svc:/bin/sh" the result is "Service Account".
            string[] fields = File.ReadLines(passwd).Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 4 && f[0] == username);
            return fields?[4].Split(',')[0] ?? string.Empty;
        }

        public static bool SplitDomainAndUserName(string userName, out string splitUserName, out string splitDomain)
        {
            splitUserName = StringUtils.NullToEmpty(userName);
            splitDomain = string.Empty;
            int index = splitUserName.IndexOf('\\');
            // The backslash is tried first and wins: "CORP\a@b" gives domain "CORP" and user
            // "a@b". A backslash at index 0 is not taken as a domain separator.
            if (index > 0)
            {
                splitDomain = splitUserName.Substring(0, index);
                splitUserName = splitUserName.Substring(index + 1);
                return true;
            }

            // The last @ is used, so "a@b@c" gives user "a@b" and domain "c"; an @ at the start or
            // end, as in "@c" or "a@", splits nothing and the method returns false.
            index = splitUserName.LastIndexOf('@');
            if (index > 0 && index < splitUserName.Length - 1)
            {
                splitDomain = splitUserName.Substring(index + 1);
                splitUserName = splitUserName.Substring(0, index);
                return true;
            }

            return false;
        }

        public static string TrimDomain(string userName)
        {
            SplitDomainAndUserName(userName, out string user, out _);
            return user;
        }
    }
}
