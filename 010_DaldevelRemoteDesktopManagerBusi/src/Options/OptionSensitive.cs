using System;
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
    }
}
