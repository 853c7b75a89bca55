using System;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source as the options hold it: its identity, its credentials and how it is saved.
    /// </summary>
    public class BaseConnectionDataSource
    {
        public Guid ID { get; set; }

        public bool IsDefault { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public bool ProtectWithFingerprint { get; set; }

        [XmlIgnore]
        public SerializationMode SerializationMode { get; set; }

        public bool SharedSettingsSupported { get; set; }

        public string UserName { get; set; }

        public void AssignCredentials(BaseConnectionDataSource dataSource)
        {
            UserName = dataSource.UserName;
            Password = dataSource.Password;
        }

        public bool DatasourceMatches(BaseConnectionDataSource dataSource)
        {
            return ID == dataSource.ID;
        }

        /// <summary>
        /// Brings a data source read from an older file to the current form: each one has its own identity.
        /// </summary>
        public void Migrate()
        {
            if (ID == Guid.Empty)
                ID = Guid.NewGuid();
        }

        /// <summary>
        /// Gives a new data source of this kind its usual settings; the base kind has none.
        /// </summary>
        public virtual void SetDefaultSettings()
        {
        }

        /// <summary>
        /// The content of an entry's attachment; the kinds of data source in the build keep no attachments.
        /// </summary>
        public virtual byte[] LoadAttachment(string connectionID, PrivateAttachmentType type)
        {
            return null;
        }

        /// <summary>
        /// The signed-in user of the data source.
        /// </summary>
        [XmlIgnore]
        public RemoteDesktopManager.Managers.ContextSubDataSource Context { get; } = new RemoteDesktopManager.Managers.ContextSubDataSource();
        public string Duo { get; set; }

        public string DuoApiHostname { get; set; }

        public string DuoIntegrationKey { get; set; }

        public string DuoSecretKey { get; set; }

        public string DuoUsername { get; set; }

        public string GoogleAuthenticator { get; set; }

        [XmlIgnore]
        public bool IsLogged { get; set; }

        /// <summary>
        /// The two-factor check of this session has passed.
        /// </summary>
        [XmlIgnore]
        public bool IsTwoFactorChecked { get; set; }

        /// <summary>
        /// The data source asks for its second factor and this session has not passed it yet.
        /// </summary>
        public bool IsTwoFactorLocked => TwoFactorInfo != null && TwoFactorInfo.IsAvailable && !IsTwoFactorChecked;

        public TwoFactorInfo TwoFactorInfo { get; set; }

        public VaultMode VaultMode { get; set; }

        /// <summary>
        /// The data source whose vault this one shows when its vault mode is on.
        /// </summary>
        [XmlIgnore]
        public BaseConnectionDataSource VaultModeParentDataSource { get; set; }

        public string VersionStamp { get; set; }

        public string Yubikey { get; set; }

        /// <summary>
        /// The data source's two-factor settings, those of the parent data source when this one shows its vault.
        /// </summary>
        public TwoFactorInfo GetResolvedTwoFactorInfo()
        {
            if (VaultMode != VaultMode.Off && VaultModeParentDataSource != null)
                return VaultModeParentDataSource.GetResolvedTwoFactorInfo();

            return TwoFactorInfo ?? new TwoFactorInfo();
        }

        public PamSubDataSource Pam { get; } = new PamSubDataSource();

        public SecuritySubDataSource Security { get; } = new SecuritySubDataSource();

        /// <summary>
        /// The data source has a system vault (shared by all vaults) and may keep custom images there.
        /// </summary>
        public bool IsGlobalVaultSupported { get; set; }

        public bool IsCustomImageSupported { get; set; }

        /// <summary>
        /// Entries may show custom images: set by the data source's settings, else AllowCustomImageDefaultValue.
        /// </summary>
        public DefaultBoolean AllowCustomImage { get; set; }

        public bool AllowCustomImageDefaultValue => true;

        public bool IsOffline { get; set; }

        /// <summary>
        /// Saves entries that changed; a data source of this base kind keeps none of its own.
        /// </summary>
        public virtual void SaveConnections(RemoteDesktopManager.ConnectionEngine engine, Connection[] connections)
        {
        }

        /// <summary>
        /// The data source holds a vault of privileged accounts.
        /// </summary>
        public bool IsPamVaultSupported { get; set; }
    }
}
