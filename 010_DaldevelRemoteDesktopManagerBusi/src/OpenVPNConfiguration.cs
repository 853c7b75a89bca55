/*
 * Holds the profile as settable properties with no logic of its own; strings and byte arrays that
 * are never set stay null, and numbers stay 0.
 */
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An OpenVPN client configuration as the entry keeps it (the directives of a .ovpn file, its key files' contents),
    /// with the credentials that the add-on fills in (the passwords encrypted).
    /// </summary>
    public class OpenVPNConfiguration : BaseAddOnConfiguration<OpenVPNConfiguration>
    {
        /// <summary>
        /// Starts as an empty list, so lines can be appended without a null check unless a caller
        /// replaces it with null.
        /// </summary>
        public List<string> AdditionalParameters { get; set; } = new List<string>();

        public bool AllowFloat { get; set; }

        public string AuthPasswordEncrypted { get; set; }

        public string AuthRetry { get; set; }

        public bool AuthStoreCredentials { get; set; }

        public string AuthUserName { get; set; }

        public bool AuthUserPass { get; set; }

        /// <summary>
        /// The CA, certificate, key and PKCS12 files each come as a pair: a file name and a byte
        /// array.
        /// </summary>
        public byte[] CAFileData { get; set; }

        public string CAFileName { get; set; }

        public byte[] CertFileData { get; set; }

        public string CertFileName { get; set; }

        public string Cipher { get; set; }

        public bool CompLZO { get; set; }

        public string ConfigFile { get; set; }

        public int ConnectRetry { get; set; }

        public int ConnectRetryMax { get; set; }

        public string Device { get; set; }

        public string DeviceNode { get; set; }

        public bool ExplicitExitNotify { get; set; }

        public bool HideConnectStatus { get; set; }

        /// <summary>
        /// One item per server; each OpenVPNConnection repeats values such as ports, retries,
        /// proxies, NoBind and AllowFloat that also exist here for the whole profile.
        /// </summary>
        public List<OpenVPNConnection> HostConfigurations { get; set; } = new List<OpenVPNConnection>();

        public string HttpProxy { get; set; }

        /// <summary>
        /// Proxy ports are strings here, while OpenVPNConnection keeps them as ints.
        /// </summary>
        public string HttpProxyPort { get; set; }

        public bool HttpProxyRetry { get; set; }

        public int HttpProxyTimeout { get; set; }

        public byte[] KeyFileData { get; set; }

        public string KeyFileName { get; set; }

        public string KeyPasswordEncrypted { get; set; }

        public int LocalPort { get; set; }

        public int Mute { get; set; }

        public bool MuteReplayWarnings { get; set; }

        public bool NSCertType { get; set; }

        public string Name { get; set; }

        public bool NoBind { get; set; }

        public byte[] PKCS12FileData { get; set; }

        public string PKCS12FileName { get; set; }

        public bool PersistKey { get; set; }

        public bool PersistTun { get; set; }

        public string Protocol { get; set; }

        public bool RemoteRandom { get; set; }

        public string ResolveRetry { get; set; }

        public int SendCredentialsTimeout { get; set; }

        public string SocksProxy { get; set; }

        public string SocksProxyPort { get; set; }

        public bool SocksProxyRetry { get; set; }

        public string TLSKey { get; set; }

        /// <summary>
        /// Unlike the other key files, the TLS key's bytes have no matching file-name property;
        /// TLSKey is a separate string.
        /// </summary>
        public byte[] TLSKeyFile { get; set; }

        public int TLSType { get; set; }

        public bool UsePKCS12 { get; set; }

        public int Verb { get; set; }
    }
}
