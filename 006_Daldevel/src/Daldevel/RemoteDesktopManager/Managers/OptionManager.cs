/*
 * Keeps the application's settings as four lazily created static objects: the main options, an
 * extension set of tree and override state, an encryption set holding a stored local key, and a
 * sensitive set written encrypted. It moves each set between memory and its file. Loading reads
 * the current file and, when it is missing or fails to deserialize, falls back to the backup file
 * and then to a fresh default object. Saving goes through one routine that first copies the
 * existing file to its backup name, then writes, then tries once more if no valid file results.
 * The sensitive set is loaded separately, through LoadSensitiveOptions, and depends on
 * LocalEncryptionManager to decrypt it. A migration step moves secrets from the main set into the
 * sensitive set and stamps a version so the move runs once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;

using RemoteDesktopManager;
using RemoteDesktopManager.DotNet;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OptionManager
    {
        /// <summary>
        /// Three-way result for the development-machine override: None when the user default holds
        /// no value or reading it throws, True or False when it is set.
        /// </summary>
        public enum IsDevelopmentComputerOverrideValue
        {
            None,
            True,
            False
        }

        /// <summary>
        /// Cached result of GetIsDevelopmentComputerOverride. It is null until the
        /// IsDevelopmentComputerOverride getter first runs, and after that the user defaults are
        /// not read again.
        /// </summary>
        private static IsDevelopmentComputerOverrideValue? isDevelopmentComputerOverride;
        /// <summary>
        /// Backing fields for the four option sets. The public properties below create a default
        /// instance on first read, so readers going through the properties never get null, while
        /// the load and backup methods replace the whole object.
        /// </summary>
        private static OptionExtension optionExtensionInternal;
        private static Option optionsInternal;
        private static OptionSensitive optionSensitiveInternal;
        private static OptionEncryption optionEncryptionInternal;

        /// <summary>
        /// Answers from a plain text search of the raw option file, without deserializing it, so it
        /// works even when no option set has been loaded. It looks only for the exact text
        /// AllowMultiInstance="true" and gives false when the file is absent.
        /// </summary>
        public static bool AllowMultiInstance
        {
            get
            {
                if (File.Exists(FileManager.CurrentOptionFileName))
                {
                    return Daldevel.Utils.FileUtils.ReadAllText(FileManager.CurrentOptionFileName).IndexOf("AllowMultiInstance=\"true\"") > 0;
                }

                return false;
            }
        }

        public static IsDevelopmentComputerOverrideValue IsDevelopmentComputerOverride
        {
            get
            {
                // The assignment inside the null-coalescing expression stores the computed value
                // in the nullable field on the first call. GetIsDevelopmentComputerOverride
                // returns a non-nullable value, so GetValueOrDefault only unwraps it.
                return (isDevelopmentComputerOverride ?? (isDevelopmentComputerOverride = GetIsDevelopmentComputerOverride())).GetValueOrDefault();
            }
        }

        /// <summary>
        /// Also reads the raw option file as text. An element starting
        /// &lt;DisableHDPIAutoScaling&gt;true gives true, one starting with false gives false, and
        /// a missing file or element gives true. Only an explicit false turns the property off.
        /// </summary>
        public static bool IsDpiAwareEnabled
        {
            get
            {
                if (File.Exists(FileManager.CurrentOptionFileName))
                {
                    var zeFile = File.ReadAllText(FileManager.CurrentOptionFileName);

                    if (zeFile.IndexOf("<DisableHDPIAutoScaling>true") > 0)
                        return true;

                    if (zeFile.IndexOf("<DisableHDPIAutoScaling>false") > 0)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Created on first read with a default OptionEncryption. The private setter is used by the
        /// load and backup methods in this class.
        /// </summary>
        public static OptionEncryption OptionEncryption
        {
            get
            {
                if (optionEncryptionInternal == null)
                {
                    optionEncryptionInternal = new OptionEncryption();
                }

                return optionEncryptionInternal;
            }
            private set
            {
                optionEncryptionInternal = value;
            }
        }

        /// <summary>
        /// The load paths below set IsLoaded after replacing this instance, and
        /// SaveOptionsSensitive refuses to write unless that flag is set.
        /// </summary>
        public static OptionSensitive OptionSensitive
        {
            get
            {
                if (optionSensitiveInternal == null)
                    optionSensitiveInternal = new OptionSensitive();

                return optionSensitiveInternal;
            }
            private set
            {
                optionSensitiveInternal = value;
            }
        }

        public static OptionExtension OptionExtension
        {
            get
            {
                if (optionExtensionInternal == null)
                    optionExtensionInternal = new OptionExtension();

                return optionExtensionInternal;
            }
            private set
            {
                optionExtensionInternal = value;
            }
        }

        public static Option Options
        {
            get
            {
                if (optionsInternal == null)
                    optionsInternal = new Option();

                return optionsInternal;
            }
            private set
            {
                optionsInternal = value;
            }
        }

        /// <summary>
        /// Set by LoadOptions after the three sets are loaded and the language names are adjusted,
        /// and before proxy setup. PreLoadOptions does not set it.
        /// </summary>
        public static bool OptionsLoaded { get; set; }
        /// <summary>
        /// Last write time, in UTC, of the main option file when DoLoadOption found it. It keeps
        /// its default value if the file did not exist.
        /// </summary>
        public static DateTime OriginalOptionsFileNameDateTime { get; set; }

        public static void BackupCurrentOptionFileName()
        {
            // Overwrites any earlier .bak copy. File.Copy throws if the current option file does
            // not exist, and nothing here catches that.
            File.Copy(FileManager.CurrentOptionFileName, FileManager.CurrentOptionFileName + ".bak", true);
        }

        /// <summary>
        /// NEW RDM INSTALLER ONLY.
        /// Checks if the user requests to use the config retrieve by the installer
        /// Will force the new user binaries in App Data to use the configuration
        /// provided by the installation package.
        /// </summary>
        public static bool CheckDefaultFileForUseNewConfigurationValue()
        {
            // Reads the installer's default configuration only to check one flag. A missing file
            // means false, but a file that fails to deserialize throws to the caller, because
            // nothing here catches it.
            if (!File.Exists(FileManager.DefaultConfigurationFileName)) return false;
            var obj = LoadOptionFromFile(FileManager.DefaultConfigurationFileName);
            // Use new configuration
            return obj.CustomInstallerUseNewConfiguration;
        }

        public static void ClearLocalLicenseToken()
        {
            // Blanks the serial and the license data-source id, then saves the main set. Because
            // forceSave is not passed, SaveOptions skips the write while the main form is not
            // ready.
            RegistrationManager.Serial = System.String.Empty;
            RegistrationManager.LicenseDatasourceID = Guid.Empty;
            SaveOptions();
        }

        public static Option LoadImportOption(string fileName = "")
        {
            // With no file name, shows an open dialog and takes the first chosen file. The
            // callback assigns the captured fileName variable, which the check below then reads,
            // and cancelling leaves it empty so the method returns null.
            if (string.IsNullOrEmpty(fileName))
                Kernel.UIService.ShowOpenPanel(FilterConsts.CFG_RDM_FILTER, false, (files) =>
                {
                    if (!Daldevel.Utils.ArrayUtils.IsNullOrEmpty(files))
                        fileName = files[0];
                }, true, true);

            if (string.IsNullOrEmpty(fileName))
                return null;

            Option option = null;

            // Deserialization errors are logged and shown to the user, and the method then returns
            // null, the same as a cancelled dialog.
            try
            {
                option = LoadOptionFromFile(fileName);
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                Kernel.UIService.ShowErrorMessage(Properties.MsgResources.UnableToLoadOptionFile);
            }

            return option;
        }

        public static void LoadSensitiveOptions()
        {
            // Loads the encrypted sensitive set, then copies the first data source's fingerprint
            // flag into LockManager. With no data sources, the LockManager value is left
            // unchanged.
            DoLoadOptionSensitive();
            if (OptionSensitive.DataSources.Length > 0)
                LockManager.ProtectWithFingerprint = OptionSensitive.DataSources[0].ProtectWithFingerprint;
        }

        public static void LoadOptions()
        {
            // Loads the main set first, then the extension and encryption sets. The sensitive set
            // is not loaded here.
            DoLoadOption();
            DoLoadOptionExtension();
            DoLoadOptionEncryption();

            // Renames the older zh-CHS and zh-TW culture names to zh-Hans and zh-Hant and saves at
            // once. That save still depends on the main form being ready.
            if (Options.CurrentLanguage == "zh-CHS")
            {
                Options.CurrentLanguage = "zh-Hans";
                SaveOptions();
            }
            else if (Options.CurrentLanguage == "zh-TW")
            {
                Options.CurrentLanguage = "zh-Hant";
                SaveOptions();
            }

            // When both flags are false, both are set to true in memory only. No save happens
            // here, so the change reaches disk with the next SaveOptions.
            if (!Options.ShareUsageData && !Options.DisableSendingAnalytics)
            {
                Options.DisableSendingAnalytics = true;
                Options.ShareUsageData = true;
            }

            // Code that reads OptionsLoaded during the localization and proxy steps below already
            // sees true.
            OptionsLoaded = true;
            LocalizationManager.CurrentLanguage = Options.CurrentLanguage;

            try
            {
                // Sets the process-wide WebRequest.DefaultWebProxy from the saved proxy type.
                // Direct assigns null, meaning no proxy, and any type not listed leaves the
                // current proxy in place. Exceptions from the proxy builders are only logged at
                // debug level, so loading continues.
                switch (Options.DefaultProxy.ProxySettingType)
                {
                    case ProxySettingType.Default:
                        WebRequest.DefaultWebProxy = ProxyManager.GetDefaultWebProxy();
                        break;
                    case ProxySettingType.Custom:
                        WebRequest.DefaultWebProxy = ProxyManager.GetCustomWebProxy();
                        break;
                    case ProxySettingType.Direct:
                        WebRequest.DefaultWebProxy = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
            }

            // Overrides the pane setting in memory on each load while the force flag is on.
            if (Options.ForceShowSessionListAtStartup)
                Options.ShowSessionSectionPane = true;

            SerializationManager.UseConnectionLoaderManager = Options.UseConnectionLoaderManager;

            // The kill switch is a delegate that reads the backing field each time it is called.
            // Later changes to DisableTimedCaches, or a replaced Options object, therefore take
            // effect without registering it again.
            TimedCacheSettings.KillSwitch = () =>
            {
                return optionsInternal.DisableTimedCaches;
            };

            if (Options.UseLegacyFolderImage)
                GroupConnectionTypeManager.UseLegacyImage();
        }

        public static void PreLoadOptions()
        {
            // Lighter load for early startup. It reads only the main set and applies its language,
            // skipping the extension and encryption sets, the culture-name renames and the proxy
            // steps, and it leaves OptionsLoaded unset.
            DoLoadOption();
            LocalizationManager.CurrentLanguage = Options.CurrentLanguage;
        }

        public static void SaveAllOptions()
        {
            // DO NOT CHANGE THIS ORDER
            SaveOptionsEncryption();
            SaveOptionsSensitive();
            SaveOptions();
            SaveOptionExtension();
        }

        public static void SaveOptionExtension()
        {
            // When CollapseOnClose is on, the remembered expanded-node lists for all four trees
            // are emptied before writing, so they are not restored on the next load. Extension
            // saves pass silent as true, so a failed write shows no message.
            if (Options.CollapseOnClose)
            {
                OptionExtension.OpenedNodeListByDataSource.Clear();
                OptionExtension.OpenedFavoritesNodeListByDataSource.Clear();
                OptionExtension.OpenedPrivateVaultNodeListByDataSource.Clear();
                OptionExtension.OpenedPamVaultNodeListByDataSource.Clear();
            }
            DoSaveOptionsObject(FileManager.CurrentOptionExtensionFileName, FileManager.BackupOptionExtensionFileName, OptionExtension, true);
        }

        public static void SaveOptionsEncryption()
        {
            // Writes the encryption set as ordinary serialized data, not through
            // LocalEncryptionManager, and shows a message if the write fails.
            DoSaveOptionsObject(FileManager.CurrentOptionEncryptionFileName, FileManager.BackupOptionEncryptionFileName, OptionEncryption, false);
        }

        public static void SaveOptionsSensitive()
        {
            // Writes nothing unless the encryption manager is ready and the in-memory set has been
            // marked loaded, so a lazily created default set is not written by this method.
            if (Business.Shared.Managers.LocalEncryptionManager.IsReady && OptionSensitive.IsLoaded)
            {
                try
                {
                    // Data sources are switched to XML file serialization only for this write. The
                    // finally block resets them to Undefined, so the mode does not stay set even
                    // if saving throws.
                    OptionSensitive.DataSources.ForEach(ds => ds.SerializationMode = SerializationMode.FileSerialization | SerializationMode.FileXmlFormat);
                    // Passing encrypt as true sends the serialized bytes through
                    // LocalEncryptionManager.Encrypt before they are written.
                    DoSaveOptionsObject(FileManager.CurrentOptionSensitiveFileName, FileManager.BackupOptionSensitiveFileName, OptionSensitive, false, true);
                }
                finally
                {
                    OptionSensitive.DataSources.ForEach(ds => ds.SerializationMode = SerializationMode.Undefined);
                }
            }
        }

        public static void SaveOptions(bool forceSave = false)
        {
            // Without forceSave, nothing is written until the main form reports ready. The
            // migration code passes true so it can write earlier.
            if (!Kernel.UIService.MainFormReady && !forceSave)
            {
                return;
            }

            Options.BeforeSave();

            DoSaveOptionsObject(FileManager.CurrentOptionFileName, FileManager.BackupOptionFileName, Options, false);
        }

        public static void SetDataSourceToDefault(Guid datasourceID)
        {
            // Sets IsDefault on every data source so that only the one with a matching id is true.
            // An id that matches nothing leaves all of them false. Nothing is saved here.
            foreach (var item in OptionSensitive.DataSources)
            {
                if (item.ID == datasourceID)
                    item.IsDefault = true;
                else
                    item.IsDefault = false;
            }
        }

        public static void MigrateOptionsToSensitive()
        {
            // Runs once per sensitive set: a MigrationVersion below 1 enters the block, and the
            // end of the block sets it to 1. The block moves data sources, two-factor values, SSH
            // algorithm strings, tokens and passwords from the main set into the sensitive set,
            // clears the main-set copies, and writes both files.
            if (OptionSensitive.MigrationVersion < 1)
            {
                try
                {
                    // Keeps a copy of the main file before anything moves. File.Copy without
                    // overwrite throws if that copy already exists, and the error is only logged,
                    // so an earlier copy is kept.
                    File.Copy(FileManager.CurrentOptionFileName, FileManager.CurrentOptionFileName + ".migration20241");
                }
                catch (Exception ex)
                {
                    LogManager.LogDebugErrorWithoutErrorHandling(ex);
                }

                // The fingerprint flag is read from the first legacy data source before the lists
                // move. With no legacy data sources it stays false.
                var protectWithFingerprint = false;

                if (Options.DataSourcesLegacy.Length > 0)
                    protectWithFingerprint = Options.DataSourcesLegacy[0].ProtectWithFingerprint;

                // Data sources move only when the encrypted list in the main set is present and
                // non-empty. The sensitive file is written first; only then is the main set
                // stripped with ExcludeDataSources and saved with forceSave, which gets past the
                // ready check.
                if (Options.EncryptedDataSources != null && !Options.EncryptedDataSources.IsEmpty())
                {
                    OptionSensitive.DataSources = Options.DataSourcesLegacy;
                    LockManager.ProtectWithFingerprint = protectWithFingerprint;
                    SaveOptionsSensitive();
                    //write the null
                    Options.ExcludeDataSources();
                    SaveOptions(true);
                }

                if (Options.OfflinePassword != null)
                {
                    OptionSensitive.OfflineSafePassword = UnsafeEncryptionManager.Deobfuscate(Options.OfflineSafePassword, Key());
                    Options.OfflinePassword = null;
                    Options.OfflineSafePassword = null;
                }

                // Each two-factor value is copied only when non-empty. Then its plain and
                // encrypted forms in the main set are all set to null.
                if (!string.IsNullOrEmpty(Options.TwoFactorDuo))
                {
                    OptionSensitive.TwoFactorDuo = Options.TwoFactorDuo;
                    Options.TwoFactorDuo = null;
                    Options.EncryptedTwoFactorDuo = null;
                    Options.EncryptedTwoFactorDuoPlain = null;
                }

                if (!string.IsNullOrEmpty(Options.TwoFactorGoogleAuthenticator))
                {
                    OptionSensitive.TwoFactorGoogleAuthenticator = Options.TwoFactorGoogleAuthenticator;
                    Options.TwoFactorGoogleAuthenticator = null;
                    Options.EncryptedTwoFactorGoogleAuthenticator = null;
                    Options.EncryptedTwoFactorGoogleAuthenticatorPlain = null;
                }

                if (!string.IsNullOrEmpty(Options.TwoFactorYubiKey))
                {
                    OptionSensitive.TwoFactorYubiKey = Options.TwoFactorYubiKey;
                    Options.TwoFactorYubiKey = null;
                    Options.EncryptedTwoFactorYubiKey = null;
                    Options.EncryptedTwoFactorYubiKeyPlain = null;
                }

                // The SSH algorithm strings follow the same copy-then-clear pattern, one property
                // at a time.
                if (!string.IsNullOrEmpty(Options.SshAlgorithmCipherString))
                {
                    OptionSensitive.SshAlgorithmCipherString = Options.SshAlgorithmCipherString;
                    Options.SshAlgorithmCipherString = null;
                }

                if (!string.IsNullOrEmpty(Options.SshAlgorithmHostKeyString))
                {
                    OptionSensitive.SshAlgorithmHostKeyString = Options.SshAlgorithmHostKeyString;
                    Options.SshAlgorithmHostKeyString = null;
                }

                if (!string.IsNullOrEmpty(Options.SshAlgorithmKexString))
                {
                    OptionSensitive.SshAlgorithmKexString = Options.SshAlgorithmKexString;
                    Options.SshAlgorithmKexString = null;
                }

                if (!string.IsNullOrEmpty(Options.SshAlgorithmMacString))
                {
                    OptionSensitive.SshAlgorithmMacString = Options.SshAlgorithmMacString;
                    Options.SshAlgorithmMacString = null;
                }

                // Copied unconditionally, so the sensitive set takes the main set's value even
                // when it is false. The main-set value is not cleared.
                OptionSensitive.UseZipCryptoCompression = Options.UseZipCryptoCompression;

                if (Options.LucidRefreshTokenArray != null && !Options.LucidRefreshTokenArray.IsEmpty())
                {
                    // Tokens are gathered through GetAllLucidRefreshTokens rather than by
                    // assigning the array itself. After that, the main-set array is set to null.
                    OptionSensitive.LucidRefreshTokenArray = Options.GetAllLucidRefreshTokens().ToArray();
                    Options.LucidRefreshTokenArray = null;
                }

                if (!string.IsNullOrEmpty(Options.DaldevelAccountApplicationPassword))
                {
                    OptionSensitive.DaldevelAccountApplicationPassword = Options.DaldevelAccountApplicationPassword;
                    Options.DaldevelAccountApplicationPassword = null;
                    Options.SafeDaldevelAccountApplicationPassword = null;
                }

                // Setting the stamp to 1 makes later calls skip this block for the same loaded
                // set. The two saves that follow write both sets, with the main set forced past
                // the ready check.
                OptionSensitive.MigrationVersion = 1;

                SaveOptionsSensitive();
                SaveOptions(true);
            }
        }

        private static void DoLoadOption()
        {
            bool shouldBeSaved = false;

            // Reads the main file if it exists and records its write time. A deserialization
            // failure falls back to LoadBackupOption, and with no file the lazy getter's default
            // Option is used. InitializeOptions then runs on whichever set resulted, and a save
            // follows only when it reports a change.
            if (File.Exists(FileManager.CurrentOptionFileName))
            {
                OriginalOptionsFileNameDateTime = File.GetLastWriteTimeUtc(FileManager.CurrentOptionFileName);
                try
                {
                    Options = LoadOptionFromFile(FileManager.CurrentOptionFileName);
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                    LoadBackupOption();
                }
            }

            if (InitializeOptions(Options))
                shouldBeSaved = true;

            if (shouldBeSaved)
                SaveOptions();
        }

        private static void DoLoadOptionSensitive()
        {
            // Reads raw bytes, decrypts them with LocalEncryptionManager and deserializes the
            // result. The set is then marked loaded, migrated to the current version, and its
            // local overrides passed on. A missing file, or any failure including a decrypt error,
            // switches to the backup file or a new empty set. InitializeOptionsSensitive runs on
            // every path.
            if (File.Exists(FileManager.CurrentOptionSensitiveFileName))
            {
                try
                {
                    OptionSensitive = (OptionSensitive)SerializationManager.LoadObjectFromBytes(Business.Shared.Managers.LocalEncryptionManager.Decrypt(Daldevel.Utils.FileUtils.ReadAllBytes(FileManager.CurrentOptionSensitiveFileName)), typeof(OptionSensitive));
                    OptionSensitive.IsLoaded = true;
                    MigrateOptionsSensitive(OptionSensitive);
                    // DoLoadOptionExtension assigns the same ConnectionOverrideManager property
                    // from the extension set, so the value from whichever load runs last is kept.
                    // The backup path here does not assign it.
                    ConnectionOverrideManager.ConnectionLocalOverridesSaverString = OptionSensitive.ConnectionLocalOverrides;
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                    LoadBackupOptionSensitive();
                }
            }
            else
            {
                LoadBackupOptionSensitive();
            }

            OptionSensitive.InitializeOptionsSensitive(false);
        }

        private static void DoLoadOptionEncryption()
        {
            if (File.Exists(FileManager.CurrentOptionEncryptionFileName))
            {
                try
                {
                    OptionEncryption = (OptionEncryption)SerializationManager.LoadObjectFromFile(FileManager.CurrentOptionEncryptionFileName, typeof(OptionEncryption));
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                    LoadBackupOptionEncryption();
                }
            }
            else
            {
                LoadBackupOptionEncryption();
            }

            // If the loaded, backup or default set has no stored key, a new key from
            // GenerateKey(32) is stored and the encryption file is written straight away.
            if (OptionEncryption.LocalKeyStored == null)
            {
                OptionEncryption.LocalKeyStored = Cryptography.Managed.GenerateKey(32);
                SaveOptionsEncryption();
            }
        }

        private static void DoLoadOptionExtension()
        {
            // Unlike the encryption and sensitive loaders, a missing extension file does not try
            // the backup; the lazily created default set is used instead.
            if (File.Exists(FileManager.CurrentOptionExtensionFileName))
            {
                try
                {
                    OptionExtension = (OptionExtension)SerializationManager.LoadObjectFromFile(FileManager.CurrentOptionExtensionFileName, typeof(OptionExtension));
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                    LoadBackupOptionExtension();
                }
            }

            ConnectionOverrideManager.ConnectionLocalOverridesSaverString = OptionExtension.ConnectionLocalOverrides;
        }

        /// <summary>
        /// Shared writer for all four sets, and a null object is ignored. When the current file is
        /// valid it is first copied over the backup, so the backup holds the previous good version;
        /// copy errors are only logged. Access and IO errors are logged rather than thrown, while
        /// other exception types propagate to the caller.
        /// </summary>
        private static void DoSaveOptionsObject(string fileName, string backupFileName, object data, bool silent, bool encrypt = false)
        {
            if (data == null)
                return;

            try
            {
                if (Daldevel.Utils.FileUtils.FileIsValid(fileName))
                {
                    try
                    {
                        File.Copy(fileName, backupFileName, true);
                    }
                    catch (Exception ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }

                if (encrypt)
                {
                    var saveData = Business.Shared.Managers.LocalEncryptionManager.Encrypt(SerializationManager.SaveObjectToBytes(data));
                    File.WriteAllBytes(fileName, saveData);
                }
                else
                {
                    SerializationManager.SaveObjectToFile(fileName, data);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                LogManager.LogDebug(ex);
            }
            catch (IOException ex)
            {
                LogManager.LogSilentError(ex);
            }

            // FileIsValid on the target decides success. If that check fails, the same write is
            // tried once more with errors only logged, and then callers not marked silent are
            // shown the save error message.
            if (Daldevel.Utils.FileUtils.FileIsValid(fileName)) return; // success

            try
            {
                if (encrypt)
                {
                    var saveData = Business.Shared.Managers.LocalEncryptionManager.Encrypt(SerializationManager.SaveObjectToBytes(data));
                    File.WriteAllBytes(fileName, saveData);
                }
                else
                {
                    SerializationManager.SaveObjectToFile(fileName, data);
                }

            }
            catch (UnauthorizedAccessException ex)
            {
                LogManager.LogDebug(ex);
            }
            catch (IOException ex)
            {
                LogManager.LogDebug(ex);
            }

            if (!silent)
                Kernel.UIService.ShowValidationMessage(Properties.MsgResources.ErrorInSave);
        }

        /// <summary>
        /// Maps the nullable user-default flag to the enum, with null becoming None. Any exception
        /// while reading it is logged at debug level and also gives None.
        /// </summary>
        private static IsDevelopmentComputerOverrideValue GetIsDevelopmentComputerOverride()
        {
            try
            {
                switch (UserDefaultsManager.IsDevelopmentComputerOverride)
                {
                    case true:
                        return IsDevelopmentComputerOverrideValue.True;
                    case false:
                        return IsDevelopmentComputerOverrideValue.False;
                    default:
                        return IsDevelopmentComputerOverrideValue.None;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
                return IsDevelopmentComputerOverrideValue.None;
            }
        }

        private static bool InitializeOptions(Option options)
        {
            // Registers the default application tools and initializes the sensitive set without
            // saving it, then works through DeleteOnStartUp.
            ApplicationToolManager.AddDefaultApplicationTools();
            bool flag = false;

            OptionSensitive.InitializeOptionsSensitive(false);

            // Duplicates are removed, the list is cleared, and each file is deleted; a file whose
            // deletion throws is added back for the next start. For example, a, a, b with b locked
            // leaves only b. A path that no longer exists is dropped, since File.Delete does not
            // throw for a missing file. Any non-empty list returns true, so the caller saves even
            // if every deletion failed.
            if (options.DeleteOnStartUp.Count > 0)
            {
                var fileToDelete = options.DeleteOnStartUp.Distinct().ToArray();
                options.DeleteOnStartUp.Clear();
                foreach (var file in fileToDelete)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        options.DeleteOnStartUp.Add(file);
                    }
                }

                flag = true;
            }

            return flag;
        }

        private static void LoadBackupOption()
        {
            // Tries the backup main file and uses a new default Option when the backup is not
            // valid or fails to load, so Options is assigned on every path.
            try
            {
                if (Daldevel.Utils.FileUtils.FileIsValid(FileManager.BackupOptionFileName))
                {
                    Options = LoadOptionFromFile(FileManager.BackupOptionFileName);
                }
                else
                {
                    Options = new Option();
                    LogManager.LogSilentError("Backup option loaded");
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                Options = new Option();
            }
        }

        private static string Key()
        {
            return "{5A493E03-76C5-4959-909D-C4931BA8354D}";
        }

        private static void LoadBackupOptionExtension()
        {
            // Same fallback as the main set: a valid backup is loaded, otherwise a new default is
            // used, and errors are logged.
            try
            {
                if (Daldevel.Utils.FileUtils.FileIsValid(FileManager.BackupOptionExtensionFileName))
                {
                    OptionExtension = (OptionExtension)SerializationManager.LoadObjectFromFile(FileManager.BackupOptionExtensionFileName, typeof(OptionExtension));
                }
                else
                {
                    OptionExtension = new OptionExtension();
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                OptionExtension = new OptionExtension();
            }
        }

        private static void LoadBackupOptionSensitive()
        {
            // Decrypts the backup with the current LocalEncryptionManager state. Every path,
            // including a fresh empty set, marks IsLoaded true, so a later SaveOptionsSensitive
            // writes whatever resulted.
            try
            {
                if (Daldevel.Utils.FileUtils.FileIsValid(FileManager.BackupOptionSensitiveFileName))
                {
                    OptionSensitive = (OptionSensitive)SerializationManager.LoadObjectFromBytes(Business.Shared.Managers.LocalEncryptionManager.Decrypt(Daldevel.Utils.FileUtils.ReadAllBytes(FileManager.BackupOptionSensitiveFileName)), typeof(OptionSensitive));
                    OptionSensitive.IsLoaded = true;
                }
                else
                {
                    OptionSensitive = new OptionSensitive();
                    OptionSensitive.IsLoaded = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                OptionSensitive = new OptionSensitive();
                OptionSensitive.IsLoaded = true;
            }
        }

        private static void LoadBackupOptionEncryption()
        {
            // Same backup-then-default fallback for the encryption set. DoLoadOptionEncryption
            // then adds a key if the result has none.
            try
            {
                if (Daldevel.Utils.FileUtils.FileIsValid(FileManager.BackupOptionEncryptionFileName))
                {
                    OptionEncryption = (OptionEncryption)SerializationManager.LoadObjectFromFile(FileManager.BackupOptionEncryptionFileName, typeof(OptionEncryption));
                }
                else
                {
                    OptionEncryption = new OptionEncryption();
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
                OptionEncryption = new OptionEncryption();
            }
        }

        private static Option LoadOptionFromFile(string fileName)
        {
            // Plain deserialization with no catch, so each caller decides what a failure means:
            // DoLoadOption falls back to the backup, LoadImportOption shows a message, and
            // CheckDefaultFileForUseNewConfigurationValue lets the exception propagate.
            return (Option)SerializationManager.LoadObjectFromFile(fileName, typeof(Option));
        }

        private static OptionEncryption LoadEncryptionOptionFromFile(string fileName)
        {
            return (OptionEncryption)SerializationManager.LoadObjectFromFile(fileName, typeof(OptionEncryption));
        }

        private static OptionSensitive LoadSensitiveOptionFromFile(string fileName)
        {
            return (OptionSensitive)SerializationManager.LoadObjectFromFile(fileName, typeof(OptionSensitive));
        }

        /// <summary>
        /// Migrates the sensitive options (data sources and local overrides) to the current version.
        /// </summary>
        private static void MigrateOptionsSensitive(OptionSensitive optionsSensitive)
        {
            // Skipped for a null set or when Embedded32Manager.IsEmbedded32 is true.
            if (optionsSensitive == null || Embedded32Manager.IsEmbedded32)
                return;

            // Migration has already been done.
            if (!string.IsNullOrEmpty(optionsSensitive.OptionMigrationVersion) && new Version(optionsSensitive.OptionMigrationVersion) >= new Version(ApplicationManager.Version))
                return;

            // Reached when the stamp is empty or older than the application version, for example a
            // stored 1.2 against an application at 1.3. A malformed stamp makes new Version throw,
            // and when called from DoLoadOptionSensitive that exception is caught there and
            // treated as a load failure.
            DataSourceManager.MigrateDataSources(optionsSensitive.DataSources);

            optionsSensitive.DataSources.ForEach(ds => ds.Migrate());

            ConnectionOverrideManager.MigrateLocalOverrideToSensitive();

            // The stamp is set only in memory and reaches disk with the next SaveOptionsSensitive.
            optionsSensitive.OptionMigrationVersion = ApplicationManager.Version;
        }

        /// <summary>
        /// Builds a copy of the AI configuration with the API key from the sensitive options.
        /// </summary>
        /// <returns>Local AI configuration.</returns>
        public static AIConfiguration ToAIConfiguration()
        {
            // The API key is assigned on the object returned by Clone rather than on Options.AI.
            // The null check covers a Clone that returns null.
            var configuration = Options.AI.Clone();
            if (configuration != null)
                configuration.APIKey = OptionSensitive.AIApiKey;
            return configuration;
        }

        private static void UnpackCustomInstaller(Option options)
        {
            // Runs only when both packed blobs exist. The encryption bytes are written to file and
            // loaded, LocalEncryptionManager.Key is set from the stored key, and only then are the
            // sensitive bytes written and loaded, so the key is in place before
            // DoLoadOptionSensitive decrypts. Each packed field is cleared in memory after its
            // bytes are written.
            if (options.OptionEncryptionPacked != null && options.OptionSensitivePacked != null)
            {
                File.WriteAllBytes(FileManager.CurrentOptionEncryptionFileName, options.OptionEncryptionPacked);
                options.OptionEncryptionPacked = null;

                DoLoadOptionEncryption();

                File.WriteAllBytes(FileManager.CurrentOptionSensitiveFileName, options.OptionSensitivePacked);
                options.OptionSensitivePacked = null;

                Business.Shared.Managers.LocalEncryptionManager.Key = OptionEncryption.LocalKeyStored;

                DoLoadOptionSensitive();
            }
        }

        /// <summary>
        /// Optional load options using a default.rdm configuration file
        /// </summary>
        public static void LoadDefaultOption(BaseConnectionDataSource[] existingDataSources)
        {
            // When the installer's default file exists, it replaces Options entirely. Nothing is
            // saved here.
            if (!File.Exists(FileManager.DefaultConfigurationFileName))
                return;

            try
            {
                Options = LoadOptionFromFile(FileManager.DefaultConfigurationFileName);

                // Support for the encrypted installer configuration file.
                UnpackCustomInstaller(Options);

                // Support for the Installer keep datasource credential on upgrade
                if (OptionExtension.CustomInstallerKeepDatasourceCredentials && existingDataSources != null)
                {
                    // We've took the configuration from the existing setup, we now need to adjust the datasources 
                    // to reflect the settings done with the installer.
                    foreach (var newDs in OptionSensitive.DataSources)
                    {
                        // For each data source now in the sensitive set, AssignCredentials is
                        // called on the first matching existing source, and the inner loop then
                        // stops, so one new source affects at most one existing source.
                        foreach (var existingDs in existingDataSources)
                        {
                            if (existingDs.DatasourceMatches(newDs))
                            {
                                existingDs.AssignCredentials(newDs);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from unpacking, is logged and the method returns.
                // Options may already hold the new set at that point, because it was assigned
                // before unpacking.
                LogManager.LogSilentError("Unable to load default options:\r\n" + e);
            }
        }

        public static bool GetTreeViewHideArchivedEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            // With sharedSettingsSupported left null, the engine's data source decides. Shared
            // settings are read by the option's property name, and otherwise the local Options
            // value is used. Passing the flag skips the data-source lookup.
            if (sharedSettingsSupported ?? engine.DataSource.SharedSettingsSupported)
                return SharedSettingsManager.GetValue<bool>(engine, nameof(Option.TreeViewHideArchivedEntries), user);
            else
                return Options.TreeViewHideArchivedEntries;
        }

        public static bool GetTreeViewHideDisabledEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            // Same choice between shared settings and local options as for archived entries, here
            // for the disabled-entries flag.
            if (sharedSettingsSupported ?? engine.DataSource.SharedSettingsSupported)
                return SharedSettingsManager.GetValue<bool>(engine, nameof(Option.TreeViewHideDisabledEntries), user);
            else
                return Options.TreeViewHideDisabledEntries;
        }

        public static bool GetTreeViewHideExpiredEntries(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            // Same choice between shared settings and local options, here for the expired-entries
            // flag.
            if (sharedSettingsSupported ?? engine.DataSource.SharedSettingsSupported)
                return SharedSettingsManager.GetValue<bool>(engine, nameof(Option.TreeViewHideExpiredEntries), user);
            else
                return Options.TreeViewHideExpiredEntries;
        }

        public static WebBrowserExtensionMode GetWebBrowserExtensionMode(ConnectionEngine engine, bool? sharedSettingsSupported = null, UserEntity user = null)
        {
            // The shared key is the enum type's name rather than an Option property name.
            var mode = (sharedSettingsSupported ?? engine.DataSource.SharedSettingsSupported)
                ? SharedSettingsManager.GetValue<WebBrowserExtensionMode>(engine, nameof(WebBrowserExtensionMode), user)
                : Options.WebBrowserExtensionMode;
            // None from either source becomes Webview2, so callers never get None back.
            return mode != WebBrowserExtensionMode.None ? mode : WebBrowserExtensionMode.Webview2;
        }
    }
}
