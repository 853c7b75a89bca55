/*
 * Base of a session kind. It maps an entry's host, port, domain, credentials, URLs and OTP key
 * onto the Connection's fields, and exposes capability flags, most of them false, that a kind
 * overrides. Host and port meet in GetHostWithPort and SetHostWithPort, which format and parse
 * "host:port" and bracketed IPv6 and fall back to the kind's default port. The getters and setters
 * are mostly virtual, so a kind can keep a value elsewhere. Non-virtual wrappers such as
 * GetHostFull and GetHostExtended route through them, so an override applies to both paths.
 */
using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of session: where it keeps an entry's host, port and credentials, and what the app may do with it.
    /// The host is kept as given; the port is the entry's own, else the kind's default one.
    /// </summary>
    public abstract class ConnectionTypeDescriptor(ConnectionType connectionType, int defaultPort = 0) : BaseConnectionTypeDescriptor
    {
        public ConnectionType ConnectionType => connectionType;

        /// <summary>
        /// The kind and the base's SubType together form the ID, so two descriptors of one
        /// ConnectionType differ only by sub type.
        /// </summary>
        public override string TypeID => ConnectionTypeManager.GetTypeID(ConnectionType, SubType);

        public virtual ConnectionCategory ConnectionCategory => ConnectionCategory.Sessions;

        public virtual string DefaultOS => string.Empty;

        /// <summary>
        /// A defaultPort of 0 means no default: an entry without its own port then gets port 0, and
        /// GetHostWithPort shows no ":port".
        /// </summary>
        protected int DefaultPort => defaultPort;

        public virtual bool SupportConnectionOverrides => false;

        public virtual bool SupportCredentials => true;

        public virtual bool SupportEmbedded => false;

        public virtual bool SupportExternal => true;

        public virtual bool SupportOpen => true;

        public virtual bool SupportPing => true;

        public virtual bool SupportAfterDisconnectEvent => false;

        public virtual bool SupportBatchEdit => true;

        public virtual bool SupportConnectionString => false;

        public virtual bool SupportConsole => false;

        /// <summary>
        /// Follows SupportCredentials unless overridden, so a kind without credentials also has no
        /// credential repository.
        /// </summary>
        public virtual bool SupportCredentialRepository => SupportCredentials;

        public virtual bool SupportCustomOpen => false;

        public virtual bool SupportFullscreen => false;

        public virtual bool SupportHostRepository => false;

        public virtual bool SupportKeepTabOpenedOnDisconnect => false;

        public virtual ConnectionLogCloseMode SupportLogCloseEmbedded => ConnectionLogCloseMode.None;

        public virtual ConnectionLogCloseMode SupportLogCloseExternal => ConnectionLogCloseMode.None;

        public virtual bool SupportLogoff => false;

        public virtual bool SupportNavigateTo => false;

        public virtual bool SupportNetworkScan => false;

        public virtual bool SupportNoConsole => false;

        public virtual bool SupportNoCredentialLogon => false;

        public virtual bool SupportParentHypervisorHost => false;

        public virtual bool SupportPreConnect => false;

        public virtual bool SupportReconnectEmbedded => false;

        public virtual bool SupportSessionRecording => false;

        public bool IsOfType(ConnectionType connectionType, string connectionSubType)
        {
            // Both the kind and the sub type must match.
            return ConnectionType == connectionType && IsSubType(connectionSubType);
        }

        public virtual bool CanCloseWithKillProcess(Connection connection) => false;

        public virtual BaseConnectionOverride CreateConnectionOverride() => new BaseConnectionOverride();

        public virtual bool PrepareCustomOpen(Connection connection) => true;

        public virtual bool SupportEmbeddedInSubMode(int subMode) => false;

        public virtual bool SupportExternalInSubMode(int subMode) => false;

        public virtual bool SupportForceLogOff(Connection connection) => false;

        public virtual bool SupportLinkableVPN(Connection connection, VPNApplication? application) => true;

        public int GetDefaultPort(Connection connection) => DefaultPort;

        public virtual string GetHost(Connection connection) => connection.Host ?? string.Empty;

        public virtual void SetHost(Connection connection, string host) => connection.Host = host;

        public string GetHostExtended(Connection connection) => GetHost(connection);

        /// <summary>
        /// Example with default 3389: HostPort 0 gives 3389, HostPort 2222 gives 2222, and a
        /// negative HostPort also gives 3389.
        /// </summary>
        public virtual int GetHostPort(Connection connection) => connection.HostPort > 0 ? connection.HostPort : DefaultPort;

        public virtual void SetHostPort(Connection connection, int port) => connection.HostPort = port;

        /// <summary>
        /// The host, with ":port" when the entry's port is not the kind's default (an IPv6 address in brackets).
        /// </summary>
        public virtual string GetHostWithPort(Connection connection)
        {
            var host = GetHost(connection);
            var port = GetHostPort(connection);

            // Example: host "srv" with port 3389, the default, gives plain "srv". An empty host
            // gives the empty string whatever the port.
            if (string.IsNullOrEmpty(host) || port <= 0 || port == DefaultPort)
            {
                return host;
            }

            // A host containing ':' is taken as IPv6: "fe80::1" with port 2222 gives
            // "[fe80::1]:2222", while "srv" gives "srv:2222".
            return (host.Contains(':') ? "[" + host + "]" : host) + ":" + port;
        }

        /// <summary>
        /// "host", "host:port", "[IPv6]" or "[IPv6]:port": the port, when there is one, becomes the entry's port.
        /// </summary>
        public virtual void SetHostWithPort(Connection connection, string host)
        {
            // null becomes empty, so the host is then set to the empty string.
            host = host?.Trim() ?? string.Empty;
            // For a bracketed host, the index of "]:" plus one points at the port's colon. When
            // "]:" is absent, -1 + 1 gives 0, which the > 0 test rejects. Otherwise the first
            // colon is taken.
            var portIndex = host.StartsWith('[') ? host.IndexOf("]:", StringComparison.Ordinal) + 1 : host.IndexOf(':');

            // Example: with "[fe80::1]:2222", portIndex is 9, the port is 2222 and the host
            // becomes "[fe80::1]". A further colon after portIndex, as in bare "fe80::1", or text
            // that is not a number, keeps the whole text as the host and leaves the port
            // unchanged.
            if (portIndex > 0 && host.IndexOf(':', portIndex + 1) < 0 && int.TryParse(host.Substring(portIndex + 1), out var port))
            {
                SetHostPort(connection, port);
                host = host.Substring(0, portIndex);
            }

            // The brackets are removed, so IPv6 is stored bare and GetHostWithPort adds them back.
            SetHost(connection, host.Trim('[', ']'));
        }

        public string GetHostFull(Connection connection) => GetHostWithPort(connection);

        public void SetHostFull(Connection connection, string host) => SetHostWithPort(connection, host);

        public virtual string GetHostDomain(Connection connection) => connection.HostDomain ?? string.Empty;

        public virtual void SetHostDomain(Connection connection, string domain) => connection.HostDomain = domain;

        public virtual string GetHostUserName(Connection connection) => connection.HostUserName ?? string.Empty;

        public virtual void SetHostUserName(Connection connection, string userName) => connection.HostUserName = userName;

        public virtual string GetHostPassword(Connection connection, CredentialResolveMode resolveMode) => connection.HostPassword ?? string.Empty;

        /// <summary>
        /// The password goes through Connection.SetPassword, and its result is returned as is.
        /// </summary>
        public virtual bool SetHostPassword(Connection connection, string password) => connection.SetPassword(password);

        public virtual string GetHostUrl(Connection connection) => connection.HostUrl ?? string.Empty;

        public string GetHostUrlMain(Connection connection) => GetHostUrl(connection);

        public virtual void SetHostUrl(Connection connection, string url) => connection.HostUrl = url;

        public virtual string GetUrl(Connection connection) => connection.Url ?? string.Empty;

        public virtual string GetParameter(Connection connection) => string.Empty;

        /// <summary>
        /// Only the key is copied into a new OTPInfo, and SetHostOTP copies only the key back.
        /// </summary>
        public virtual OTPInfo GetHostOTP(Connection connection) => new OTPInfo { Key = connection.OTP.Key };

        public virtual void SetHostOTP(Connection connection, OTPInfo otpInfo) => connection.OTP.Key = otpInfo.Key;

        /// <summary>
        /// null means the kind has no connection string; the setter below and the private key pair
        /// keep nothing.
        /// </summary>
        public virtual DataConnectionString GetConnectionString(Connection connection) => null;

        public virtual void SetConnectionString(Connection connection, DataConnectionString connectionString)
        {
        }

        public virtual DataPrivateKey GetPrivateKey(Connection connection) => null;

        public virtual void SetPrivateKey(Connection connection, DataPrivateKey privateKey)
        {
        }
    }
}
