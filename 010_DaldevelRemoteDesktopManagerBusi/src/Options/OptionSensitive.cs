using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The options that hold secrets (data sources, keys, two-factor settings); saved encrypted under the local key.
    /// </summary>
    public class OptionSensitive
    {
        public string AIApiKey { get; set; }

        public string ConnectionLocalOverrides { get; set; }

        public string DaldevelAccountApplicationPassword { get; set; }

        public BaseConnectionDataSource[] DataSources { get; set; } = Array.Empty<BaseConnectionDataSource>();

        [XmlIgnore]
        public bool IsLoaded { get; set; }

        public string[] LucidRefreshTokenArray { get; set; }

        public int MigrationVersion { get; set; }

        public string OfflineSafePassword { get; set; }

        public string OptionMigrationVersion { get; set; }

        public string SshAlgorithmCipherString { get; set; }

        public string SshAlgorithmHostKeyString { get; set; }

        public string SshAlgorithmKexString { get; set; }

        public string SshAlgorithmMacString { get; set; }

        public string TwoFactorDuo { get; set; }

        public string TwoFactorGoogleAuthenticator { get; set; }

        public string TwoFactorYubiKey { get; set; }

        public bool UseZipCryptoCompression { get; set; }

        /// <summary>
        /// Gives the options read from an older file the values that it lacked.
        /// </summary>
        public void InitializeOptionsSensitive(bool reset)
        {
            if (reset || DataSources == null)
                DataSources = Array.Empty<BaseConnectionDataSource>();
        }

        /// <summary>
        /// The servers' certificates that the user always trusts, by thumbprint.
        /// </summary>
        public List<string> ApplicationKnownCertificates { get; set; } = new List<string>();

        /// <summary>
        /// The servers' certificates that the user always trusts, by host (in lower case): the thumbprint trusted for it.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> ApplicationKnownCertificatesWithHostname { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The trusted certificates by host as the file holds them, "host thumbprint".
        /// </summary>
        [XmlArray("ApplicationKnownCertificatesWithHostname")]
        public string[] ApplicationKnownCertificatesWithHostnameArray
        {
            get => ApplicationKnownCertificatesWithHostname.Select(p => p.Key + " " + p.Value).ToArray();
            set
            {
                ApplicationKnownCertificatesWithHostname.Clear();
                foreach (string[] pair in value.Select(v => v.Split(' ')))
                    ApplicationKnownCertificatesWithHostname[pair[0]] = pair[1];
            }
        }
    }
}
