using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The values that replace those of one entry (its host, its credentials) on this machine or for one user. A list of
    /// overrides is kept as one saved string.
    /// </summary>
    public class BaseConnectionOverride
    {
        public string ConnectionID { get; set; }

        public string Domain { get; set; }

        public bool HasCredentials => !string.IsNullOrEmpty(UserName) || !string.IsNullOrEmpty(Domain) || !string.IsNullOrEmpty(Password);

        public string Host { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public static BaseConnectionOverride[] FromSaverString(string value)
        {
            return string.IsNullOrEmpty(value) ? Array.Empty<BaseConnectionOverride>() : SerializationManager.LoadObjectFromString<BaseConnectionOverride[]>(value);
        }

        public static BaseConnectionOverride Find(string saverString, Connection connection)
        {
            return FromSaverString(saverString).FirstOrDefault(o => o.ConnectionID == connection.ID.ToString());
        }

        public static string ToSaverString(BaseConnectionOverride[] overrides)
        {
            return SerializationManager.SaveObjectToString(overrides);
        }

        /// <summary>
        /// Writes the values set here over those of the entry; the credentials only when asked.
        /// </summary>
        public void Apply(Connection connection, bool applyCredentials)
        {
            if (!string.IsNullOrEmpty(Host))
                connection.Host = Host;

            if (!applyCredentials || !HasCredentials)
                return;

            connection.HostUserName = UserName;
            connection.HostDomain = Domain;
            connection.HostPassword = Password;
        }
    }
}
