/*
 * Exposes the application's option settings through IOptionService by reading and writing the
 * static OptionManager state on every access. No value is cached in the instance, so every
 * instance sees the same data. Most properties map to OptionManager.Options, and a few map to
 * OptionExtension, OptionEncryption or OptionSensitive. Loading, saving, backup and
 * default-data-source calls go to OptionManager unchanged. GetCloakedFolders and ToAIConfiguration
 * hold their own logic: one picks between local and shared settings, the other merges the
 * sensitive AI key into a copy of the AI configuration.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class OptionService : IOptionService
    {
        /// <summary>
        /// Read-only pass-through: each get reads the current shared options object, so a change
        /// made elsewhere after this service was created is still seen.
        /// </summary>
        public bool AllowTabArrangement => OptionManager.Options.AllowTabArrangement;

        public bool AllowTabUndocking => OptionManager.Options.AllowTabUndocking;

        public string CerbyCLIPath => OptionManager.Options.CerbyCLIPath;

        public bool CheckForUpdateIncludeBeta => OptionManager.Options.CheckForUpdateIncludeBeta;

        /// <summary>
        /// The setter writes straight into OptionManager.Options rather than into a field of this
        /// class, so every other reader of the shared options sees the change at once.
        /// </summary>
        public AutoUpdateType CheckForUpdateType { get => OptionManager.Options.CheckForUpdateType; set => OptionManager.Options.CheckForUpdateType = value; }

        public int CommandLineCodePage => OptionManager.Options.CommandLineCodePage;

        public string[] ConnectionStatusReportSelectedStatusIDs { get => OptionManager.Options.ConnectionStatusReportSelectedStatusIDs; set => OptionManager.Options.ConnectionStatusReportSelectedStatusIDs = value; }

        public ConnectionCopyParameters CopyOptionParameters { get => OptionManager.Options.CopyOptionParameters; set => OptionManager.Options.CopyOptionParameters = value; }

        public bool CopyOptionResolveVariables { get => OptionManager.Options.CopyOptionResolveVariables; set => OptionManager.Options.CopyOptionResolveVariables = value; }

        public FtpApplication DefaultFtpApplication => OptionManager.Options.DefaultFtpApplication;

        public WebBrowserApplication DefaultLogMeInApplication => OptionManager.Options.DefaultLogMeInApplication;

        public bool DefaultOpenEmbedded => OptionManager.Options.DefaultOpenEmbedded;

        public VNCType DefaultVNCApplication => OptionManager.Options.DefaultVNCApplication;

        public VNCSelectDisplayMode DefaultVNCSelectDisplayMode => OptionManager.Options.DefaultVNCSelectDisplayMode;

        public WebBrowserApplication DefaultWebBrowserApplication => OptionManager.Options.DefaultWebBrowserApplication;

        public bool DisableAppleScript => OptionManager.Options.DisableAppleScript;

        public bool DisableExecuteTypingMacroBalloon => OptionManager.Options.DisableExecuteTypingMacroBalloon;

        public bool DisableFooterMac => OptionManager.Options.DisableFooterMac;

        public bool DisableMultiThreadLoading { get => OptionManager.Options.DisableMultiThreadLoading; set => OptionManager.Options.DisableMultiThreadLoading = value; }

        public bool DisableRibbonMac => OptionManager.Options.DisableRibbonMac;

        public DuoCapability DuoAutoCapability { get => OptionManager.Options.DuoAutoCapability; set => OptionManager.Options.DuoAutoCapability = value; }

        public FreeRDPCodecLevel FreeRDPCodecLevel => OptionManager.Options.FreeRDPCodecLevel;

        public FreeRDPGatewayTransport FreeRDPGatewayTransport => OptionManager.Options.FreeRDPGatewayTransport;

        /// <summary>
        /// The nullable flag and the user are passed on unchanged, so a null
        /// sharedSettingsSupported is left for OptionManager to settle; GetCloakedFolders instead
        /// resolves it here.
        /// </summary>
        public bool GetTreeViewHideArchivedEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            return OptionManager.GetTreeViewHideArchivedEntries(engine, sharedSettingsSupported, user);
        }

        public bool GetTreeViewHideDisabledEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            return OptionManager.GetTreeViewHideDisabledEntries(engine, sharedSettingsSupported, user);
        }

        public bool GetTreeViewHideExpiredEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            return OptionManager.GetTreeViewHideExpiredEntries(engine, sharedSettingsSupported, user);
        }

        public string GoogleAuthenticatorAccountNameOverride => OptionManager.Options.GoogleAuthenticatorAccountNameOverride;

        /// <summary>
        /// Casts the extension to BaseOptionExtension to reach this key. If OptionExtension holds
        /// another type the cast throws InvalidCastException, and if it is null the member access
        /// throws NullReferenceException.
        /// </summary>
        public string HttpBrowserLinkerApplicationKey => ((BaseOptionExtension)OptionManager.OptionExtension).HttpBrowserLinkerApplicationKey;

        public int KeePassDelay => OptionManager.Options.KeePassDelay;

        public int LogMeInProcessTime => OptionManager.Options.LogMeInProcessTime;

        public int MRUPasswordPatternMaxItem => OptionManager.Options.MRUPasswordPatternMaxItem;

        public int NotificationExpiringDays => OptionManager.Options.NotificationExpiringDays;

        public int NotificationExpiringPassportDays { get => OptionManager.Options.NotificationExpiringPassportDays; set => OptionManager.Options.NotificationExpiringPassportDays = value; }

        public int NotificationExpiringSoftwareRenewalDays { get => OptionManager.Options.NotificationExpiringSoftwareRenewalDays; set => OptionManager.Options.NotificationExpiringSoftwareRenewalDays = value; }

        public int NotificationExpiringWarrantyDays => OptionManager.Options.NotificationExpiringWarrantyDays;

        public OfflineSecurity OfflineSecurity => OptionManager.Options.OfflineSecurity;

        public OptionEncryption OptionEncryption => OptionManager.OptionEncryption;

        public OptionExtension OptionExtension => OptionManager.OptionExtension;

        /// <summary>
        /// Returns the shared options object itself, so callers that change its members bypass this
        /// service's setters but still reach the same state.
        /// </summary>
        public BaseOption Options => OptionManager.Options;

        public OptionSensitive OptionSensitive => OptionManager.OptionSensitive;

        /// <summary>
        /// The flag lives in OptionManager. Setting it here only forwards the value and does not
        /// load anything.
        /// </summary>
        public bool OptionsLoaded { get => OptionManager.OptionsLoaded; set => OptionManager.OptionsLoaded = value; }

        public PasswordConfiguration PasswordGenerator { get => OptionManager.Options.PasswordGenerator; set => OptionManager.Options.PasswordGenerator = value; }

        public PingConnectionMethod PingConnectionMethod { get => OptionManager.Options.PingConnectionMethod; set => OptionManager.Options.PingConnectionMethod = value; }

        public int PingTimeout { get => OptionManager.Options.PingTimeout; set => OptionManager.Options.PingTimeout = value; }

        public string RDPApplicationPathOverride => OptionManager.Options.RDPApplicationPathOverride;

        /// <summary>
        /// Backed by SelectHostByOptionMac on OptionExtension, not by a member of Options, so reads
        /// and writes go to the extension object.
        /// </summary>
        public HostValue SelectHostByOption { get => OptionManager.OptionExtension.SelectHostByOptionMac; set => OptionManager.OptionExtension.SelectHostByOptionMac = value; }

        /// <summary>
        /// nameof yields the literal "OptionService", so renaming the class changes the value
        /// returned here.
        /// </summary>
        public string ServiceName => nameof(OptionService);

        public int ServicesSearchTimeout => OptionManager.Options.ServicesSearchTimeout;

        public bool ShowTabsOnUndockedWindows => OptionManager.Options.ShowTabsOnUndockedWindows;

        /// <summary>
        /// Exposed as Theme but backed by the CommonUITheme option.
        /// </summary>
        public CommonUITheme Theme { get => OptionManager.Options.CommonUITheme; set => OptionManager.Options.CommonUITheme = value; }

        public void AddBeforeSaveAllOptionExtension(EventHandler beforeSaveAllOptionExtension)
        {
        }

        public void BackupCurrentOptionFileName()
        {
            OptionManager.BackupCurrentOptionFileName();
        }

        public bool CheckDefaultFileForUseNewConfigurationValue()
        {
            return OptionManager.CheckDefaultFileForUseNewConfigurationValue();
        }

        public void ClearLocalLicenseToken()
        {
            OptionManager.ClearLocalLicenseToken();
        }

        public string GetCloakedFolders(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            // A null argument means the caller left the choice open, so the engine's data source
            // decides. Example: with no argument and a data source reporting false, the flag
            // becomes false and the local option is returned.
            if (sharedSettingsSupported == null) sharedSettingsSupported = engine.DataSource.SharedSettingsSupported;

            // Only false takes the local branch; any other value, true included, goes to shared
            // settings.
            if (sharedSettingsSupported == false)
            {
                return Options.TreeViewCloakedFolders;
            }
            else
            {
                // Looks the value up under the key "TreeViewCloakedFolders", the same name as the
                // local option read above, for the given user, which may be null.
                return SharedSettingsManager.GetValue(engine, "TreeViewCloakedFolders", user);
            }
        }

        public AIConfiguration ToAIConfiguration()
        {
            // Works on a clone so that putting the API key into the result does not also write it
            // into Options.AI, which belongs to the shared options.
            var outconfig = Options.AI.Clone();
            if (outconfig != null)
            {
                // The key is kept apart in OptionSensitive and merged only into the returned copy.
                // A null clone skips this and null is returned.
                outconfig.APIKey = OptionSensitive.AIApiKey;
            }
            return outconfig;
        }

        public bool IsDebugLevel(DebugLevel level)
        {
            return OptionManager.Options.IsDebugLevel(level);
        }

        /// <summary>
        /// existingDataSources defaults to null and is forwarded unchanged to
        /// OptionManager.LoadDefaultOption.
        /// </summary>
        public void LoadDefaultOption(BaseConnectionDataSource[] existingDataSources = null)
        {
            OptionManager.LoadDefaultOption(existingDataSources);
        }

        public void LoadOptions()
        {
            OptionManager.LoadOptions();
        }

        public void SaveOptionExtension()
        {
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// forceSave defaults to false and is forwarded unchanged. This call does not also save the
        /// encryption or sensitive options; those have their own methods below.
        /// </summary>
        public void SaveOptions(bool forceSave = false)
        {
            OptionManager.SaveOptions(forceSave);
        }

        /// <summary>
        /// Encryption options are saved by this separate call only, not by SaveOptions as forwarded
        /// above.
        /// </summary>
        public void SaveOptionsEncryption()
        {
            OptionManager.SaveOptionsEncryption();
        }

        /// <summary>
        /// Sensitive options such as the AI API key are saved by this separate call only.
        /// </summary>
        public void SaveOptionsSensitive()
        {
            OptionManager.SaveOptionsSensitive();
        }

        /// <summary>
        /// The ID goes to OptionManager unchanged, with no check here, Guid.Empty included.
        /// </summary>
        public void SetDataSourceToDefault(Guid datasourceID)
        {
            OptionManager.SetDataSourceToDefault(datasourceID);
        }
    }
}
