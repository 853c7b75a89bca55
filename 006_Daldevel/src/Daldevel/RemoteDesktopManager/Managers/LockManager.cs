/*
 * Decides whether the application can be locked and tracks whether it is locked. It also stores
 * and checks the application (L1) password and drops or restores the data source connection on
 * idle time or on system sleep and wake. Several CanLock* properties read the options; two of them
 * cache their result in static flag pairs, which SaveApplicationLogon and ClearApplicationLogon
 * reset. ExtractLockInfo reads the version stamp of the first legacy data source, which serves as
 * the stored password or MD5 hash in older setups. Hook routes macOS sleep and wake notifications
 * into DisconnectDataSource and ReconnectDataSource, which coordinate through AutoDisconnectState.
 */
using System;
using System.Security;
using Daldevel.RemoteDesktopManager.Kernel;
using System.Timers;
using Daldevel.RemoteDesktopManager.Properties;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Daldevel.NativeHelper;
using Daldevel.Utils;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.AvaloniaUI;
using Daldevel.RemoteDesktopManager.AvaloniaUI.ViewModels;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Foundation;
using AppKit;
using SharedConnectionManager = Daldevel.RemoteDesktopManager.Business.Shared.Managers.ConnectionManager;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class LockManager
    {
        /// <summary>
        /// The MD5 of this text, computed by IntegratedFlag, is stored in place of a password hash
        /// to mark a lock that uses the integrated (Windows) password.
        /// </summary>
        public const string IntegratedValue = "[INTEGRATED]";
        /// <summary>
        /// Lazily filled cache for IntegratedFlag; null means it has not been computed yet.
        /// </summary>
        private static string integratedFlag;

        /// <summary>
        /// Guards CheckDisconnectState against reentrant calls while a disconnect or reconnect is
        /// still running.
        /// </summary>
        private static bool checkingDisconnectState;

        /// <summary>
        /// Set by the first Hook call so the sleep and wake observers are registered once.
        /// </summary>
        private static bool hooked;

        /// <summary>
        /// Cached result for CanLockWithApplicationPassword; it is valid only while the matching
        /// *Set flag is true.
        /// </summary>
        private static bool canLockWithApplicationPassword;
        /// <summary>
        /// When false, the next read of CanLockWithApplicationPassword recomputes the value.
        /// ClearApplicationLogon and SaveApplicationLogon clear it after changing the stored
        /// password.
        /// </summary>
        private static bool canLockWithApplicationPasswordSet;

        /// <summary>
        /// Cached result for CanLockWithWindowsPassword, paired with canLockWithWindowsPasswordSet
        /// in the same way as the application password cache.
        /// </summary>
        private static bool canLockWithWindowsPassword;
        private static bool canLockWithWindowsPasswordSet;

        /// <summary>
        /// Backing value for ProtectWithFingerprint only; CanLockWithFingerprint reads the first
        /// data source instead of this field.
        /// </summary>
        private static bool protectWithFingerprint;

        /// <summary>
        /// Returns the legacy version stamp that ExtractLockInfo yields, or an empty string when
        /// there is none.
        /// </summary>
        public static string ApplicationPassword
        {
            get
            {
                string password;
                ExtractLockInfo(out password);
                if (string.IsNullOrEmpty(password))
                {
                    return string.Empty;
                }

                return password;
            }
        }

        /// <summary>
        /// None means no automatic disconnect is active. DisconnectDataSource sets Idle or StandBy,
        /// and ReconnectDataSource puts it back to None only when it is called with that same
        /// state.
        /// </summary>
        public static AutoDisconnectState AutoDisconnectState { get; set; }

        /// <summary>
        /// Indicates if the Application password is available. (L1 Lock)
        /// </summary>
        public static bool CanLockApplication
        {
            get
            {
                // True as soon as any one of the six lock methods is configured. Lock checks this
                // to choose between locking and offering the configuration prompt.
                return CanLockWithApplicationPassword || CanLockWithWindowsPassword || CanLockWithDuo || CanLockWithYubikey || CanLockWithGoogleAuthenticator || CanLockWithFingerprint;
            }
        }

        /// <summary>
        /// Indicates if the Application password is available. (L1 Lock)
        /// </summary>
        public static bool CanLockWithApplicationPassword
        {
            get
            {
                // Computed once and then cached. With encrypted options the password counts as
                // present without further checks. Otherwise either a legacy stamp or a stored hash
                // qualifies: for example, no legacy data sources plus a non-empty Hash gives true.
                if (!canLockWithApplicationPasswordSet)
                {
                    canLockWithApplicationPasswordSet = true;
                    if (OptionManager.Options.ApplicationPasswordEncrypt)
                    {
                        canLockWithApplicationPassword = true;
                    }
                    else
                    {
                        string password;
                        ExtractLockInfo(out password);
                        canLockWithApplicationPassword = !string.IsNullOrEmpty(password) || !ArrayUtils.IsNullOrEmpty(OptionManager.OptionEncryption.Hash);
                    }

                }

                return canLockWithApplicationPassword;
            }
        }

        public static bool CanLockWithDuo
        {
            get
            {
                // Runs the one-time migration first so that values held only by the legacy data
                // source are copied in before being read.
                BackwardCompatibilityUpgrade();
                return !string.IsNullOrEmpty(OptionManager.OptionSensitive.TwoFactorDuo);
            }
        }

        public static bool CanLockWithFingerprint
        {
            get
            {
                // Only the first sensitive data source decides; an empty array means no
                // fingerprint lock.
                if (OptionManager.OptionSensitive.DataSources.Length ==0 )
                {
                    return false;
                }

                return OptionManager.OptionSensitive.DataSources[0].ProtectWithFingerprint;
            }
        }

        public static bool CanLockWithGoogleAuthenticator
        {
            get
            {
                BackwardCompatibilityUpgrade();
                return !string.IsNullOrEmpty(OptionManager.OptionSensitive.TwoFactorGoogleAuthenticator);
            }
        }

        /// <summary>
        /// Indicates if the Windows (Integrated) password is available. (L1 Lock)
        /// </summary>
        public static bool CanLockWithWindowsPassword
        {
            get
            {
                // The integrated marker is stored as the same stamp or hash as the application
                // password, so without that password there is nothing to compare against.
                if (!CanLockWithApplicationPassword)
                {
                    return false;
                }

                if (!canLockWithWindowsPasswordSet)
                {
                    canLockWithWindowsPasswordSet = true;
                    string password;
                    LockManager.ExtractLockInfo(out password);
                    // IsIntegratedSecurityPassword may also write the marker bytes into
                    // OptionEncryption.Hash when the legacy stamp equals the marker.
                    canLockWithWindowsPassword = LockManager.IsIntegratedSecurityPassword(password);
                }

                return canLockWithWindowsPassword;
            }
        }

        public static bool CanLockWithYubikey
        {
            get
            {
                BackwardCompatibilityUpgrade();
                return !string.IsNullOrEmpty(OptionManager.OptionSensitive.TwoFactorYubiKey);
            }
        }

        public static string DuoAuthenticationAccountName
        {
            get
            {
                BackwardCompatibilityUpgrade();
                return OptionManager.OptionSensitive.TwoFactorDuo;
            }

            set
            {
                OptionManager.OptionSensitive.TwoFactorDuo = value;
            }
        }

        public static string DuoKey
        {
            get
            {
                BackwardCompatibilityUpgrade();
                // Unlike DuoAuthenticationAccountName, this reads and writes the general Options
                // rather than OptionSensitive.
                return OptionManager.Options.TwoFactorDuo;
            }

            set
            {
                OptionManager.Options.TwoFactorDuo = value;
            }
        }

        public static string GoogleAuthenticatorKey
        {
            get
            {
                BackwardCompatibilityUpgrade();
                return OptionManager.OptionSensitive.TwoFactorGoogleAuthenticator;
            }
            set
            {
                OptionManager.OptionSensitive.TwoFactorGoogleAuthenticator = value;
            }
        }

        private static string IntegratedFlag
        {
            get
            {

                if (integratedFlag == null)
                {
                    // The MD5 result is treated as hex text: other members turn it into bytes with
                    // HexStringToByteArray before comparing it to or storing it as Hash.
                    integratedFlag = UnsafeEncryptionManager.CalculateMD5(IntegratedValue);
                }

                return integratedFlag;
            }
        }

        /// <summary>
        /// Lock sets this before locking the UI and returns at once while it is already true.
        /// </summary>
        public static bool IsLocked { get; set; }

        public static bool ProtectWithFingerprint
        {
            get
            {
                return protectWithFingerprint;
            }
            set
            {
                // The setter copies the value to every sensitive data source and saves the
                // sensitive options. The getter returns the last value set here, not what the data
                // sources hold.
                protectWithFingerprint = value;
                foreach( var source in OptionManager.OptionSensitive.DataSources)
                {
                    source.ProtectWithFingerprint = value;
                }

                OptionManager.SaveOptionsSensitive();
            }
        }

        /// <summary>
        /// Overwritten with the first legacy data source's stamp by ExtractLockInfo and
        /// BackwardCompatibilityUpgrade; ClearApplicationLogon empties it.
        /// </summary>
        public static string VersionStamp
        {
            get;
            set;
        }

        public static string Yubikey
        {
            get
            {
                BackwardCompatibilityUpgrade();
                return OptionManager.OptionSensitive.TwoFactorYubiKey;
            }
            set
            {
                OptionManager.OptionSensitive.TwoFactorYubiKey = value;
            }
        }

        /// <summary>
        /// Upgrades saved parameters from the first 2FA implementation to the new one in 2020.1.
        /// </summary>
        public static void BackwardCompatibilityUpgrade()
        {
            // The flag is set before the copy and saved afterwards, so every later call returns
            // here at once, even when no legacy data source existed.
            if (OptionManager.Options.NewTwoFactorUpgrade)
            {
                return;
            }
            OptionManager.Options.NewTwoFactorUpgrade = true;
            if (OptionManager.Options.DataSourcesLegacy.Length != 0)
            {
                // Only the first legacy data source is migrated; any further entries are not read.
                VersionStamp = OptionManager.Options.DataSourcesLegacy[0].VersionStamp;
                OptionManager.OptionSensitive.TwoFactorYubiKey = OptionManager.Options.DataSourcesLegacy[0].Yubikey;
                OptionManager.OptionSensitive.TwoFactorGoogleAuthenticator = OptionManager.Options.DataSourcesLegacy[0].GoogleAuthenticator;
                OptionManager.OptionSensitive.TwoFactorDuo = OptionManager.Options.DataSourcesLegacy[0].Duo;
            }

            // Saves even when nothing was copied, so the upgrade flag itself is persisted.
            OptionManager.SaveOptions(true);
        }

        public static void CheckDisconnectState(ConnectionEngine engine, uint idleTime)
        {
            if (checkingDisconnectState)
            {
                return;
            }

            // AssertNotNull takes the engine by reference and may replace it, so the null test
            // below uses the value it leaves.
            EngineCurrencyManager.AssertNotNull(ref engine);

            checkingDisconnectState = true;
            try
            {
                // idleTime is in milliseconds and AutoLockTimeOut in minutes. A 5-minute timeout
                // gives 300000 ms, so an idle time of 300000 or more enters this branch. A timeout
                // of 0 gives a threshold of 0, so every call lands here and returns without
                // disconnecting or reconnecting.
                if (engine != null && idleTime >= engine.DataSourceSettings.AutoLockTimeOut * 1000 * 60)
                {
                    // Disconnects only when no automatic disconnect is active already, so repeated
                    // idle checks do not log off again.
                    if (engine.DataSourceSettings.AutoLockTimeOut > 0 && AutoDisconnectState == AutoDisconnectState.None)
                    {
                        DisconnectDataSource(engine, AutoDisconnectState.Idle);
                    }

                    return;
                }

                // Idle time is below the threshold, meaning activity resumed. ReconnectDataSource
                // acts only if the current disconnect was caused by idleness.
                ReconnectDataSource(engine, AutoDisconnectState.Idle);
            }
            finally
            {
                checkingDisconnectState = false;
            }
        }

        /// <summary>
        /// Removes the application lock. It clears the stamps, the stored password and hash, and
        /// the cached lock flags, then stores the local key unencrypted and releases the master
        /// key.
        /// </summary>
        public static void ClearApplicationLogon()
        {
            VersionStamp = string.Empty;
            foreach (var dataSourceInfo in DataSourceManager.DataSources)
            {
                dataSourceInfo.VersionStamp = string.Empty;
            }

            if (!string.IsNullOrEmpty(OptionManager.Options.EncryptionInfo))
            {
                // Keep salt, lose the rest
                byte[] buffer = Convert.FromBase64String(OptionManager.Options.EncryptionInfo);

                byte[] clearedArray = new byte[5];
                Buffer.BlockCopy(buffer, 0, clearedArray, 0, clearedArray.Length);
                OptionManager.Options.EncryptionInfo = Convert.ToBase64String(clearedArray);
            }

            OptionManager.Options.ApplicationPassword = null;
            OptionManager.Options.ApplicationPasswordEncrypt = false;

            // Reset so the next CanLock* reads recompute from the cleared options instead of
            // returning stale cached values.
            canLockWithApplicationPasswordSet = false;
            canLockWithWindowsPasswordSet = false;
            // With no lock password left, the live local key is stored as is and no longer marked
            // as encrypted by the lock.
            OptionManager.OptionEncryption.LocalKeyStored = Business.Shared.Managers.LocalEncryptionManager.Key;
            OptionManager.OptionEncryption.Hash = null;
            OptionManager.OptionEncryption.IsEncryptedByLock = false;

            OptionManager.SaveOptions();
            OptionManager.SaveOptionsEncryption();

            if (UnsafeAdvancedEncryptionManager.Masterkey != null)
            {
                // Personal files are rekeyed from the master key to no key before it is wiped.
                // Zeroing each byte before dropping the reference keeps the key from staying
                // readable in that array.
                TemplateManager.RekeyMyPersonnalFiles(UnsafeAdvancedEncryptionManager.Masterkey, null);
                for (int i = 0; i < UnsafeAdvancedEncryptionManager.Masterkey.Length; i++)
                {
                    UnsafeAdvancedEncryptionManager.Masterkey[i] = 0;
                }
                UnsafeAdvancedEncryptionManager.Masterkey = null;
            }
        }

        public static void DecryptOptions(string password)
        {
            BackwardCompatibilityUpgrade();
            // Runs only in encrypted mode and only while no password is held in memory; after the
            // first successful call the password is set and later calls do nothing.
            if (OptionManager.Options.ApplicationPasswordEncrypt && OptionManager.Options.ApplicationPassword == null)
            {
                OptionManager.Options.ApplicationPassword = StringUtils.ToSecureString(password);
                // Each Encrypted* property is reassigned from its *Plain counterpart now that the
                // password is available.
                OptionManager.Options.EncryptedDataSources = OptionManager.Options.EncryptedDataSourcesPlain;
                OptionManager.Options.EncryptedTwoFactorDuo = OptionManager.Options.EncryptedTwoFactorDuoPlain;
                OptionManager.Options.EncryptedTwoFactorYubiKey = OptionManager.Options.EncryptedTwoFactorYubiKeyPlain;
                OptionManager.Options.EncryptedTwoFactorGoogleAuthenticator = OptionManager.Options.EncryptedTwoFactorGoogleAuthenticatorPlain;

                if(ArrayUtils.IsNullOrEmpty(OptionManager.OptionEncryption.LocalKeyStored))
                {
                    // A missing local key is logged, and a fresh 32-byte key is generated and
                    // saved so the steps below have something to decrypt or encrypt.
                    LogManager.LogSilentError(new Exception("DecryptOptions: LocalKeyStored is null!"),false);
                    OptionManager.OptionEncryption.LocalKeyStored = Daldevel.Cryptography.Managed.GenerateKey(32);
                    OptionManager.SaveOptionsEncryption();
                }

                if (OptionManager.OptionEncryption.IsEncryptedByLock)
                {
                    // The stored local key is encrypted with the application password and
                    // decrypted here. An empty result is logged and the method returns without
                    // further changes.
                    Business.Shared.Managers.LocalEncryptionManager.Key = UnsafeAdvancedEncryptionManager.ApplicationPasswordDecrypt(OptionManager.OptionEncryption.LocalKeyStored, null);
                    if (ArrayUtils.IsNullOrEmpty(Business.Shared.Managers.LocalEncryptionManager.Key))
                    {
                        LogManager.LogSilentError(new Exception("DecryptOptions: LocalKeyStored decryption failure!"), false);
                        return;
                    }
                }
                else
                {
                    // Migration path: the stored plain key becomes the live key, an encrypted copy
                    // replaces it on disk, and the flag makes the next call take the decrypt
                    // branch.
                    Business.Shared.Managers.LocalEncryptionManager.Key = OptionManager.OptionEncryption.LocalKeyStored;
                    OptionManager.OptionEncryption.LocalKeyStored = UnsafeAdvancedEncryptionManager.ApplicationPasswordEncrypt(Business.Shared.Managers.LocalEncryptionManager.Key, null);
                    OptionManager.OptionEncryption.IsEncryptedByLock = true;
                    OptionManager.SaveOptionsEncryption();
                }
            }
        }

        public static void DisconnectDataSource(ConnectionEngine engine, AutoDisconnectState state)
        {
            // Goes offline when the data source setting is True; any other value logs the user off
            // instead.
            if (engine.Context.DataSourceSettings.AutoLockGoOfflineIfAvailable == DefaultBoolean.True)
            {
                OfflineManager.GoOffline(engine, true);
            }
            else
            {
                LogManager.LogDebug("LockManager.DisconnectDataSource logged off datasource");
                ConnectionManager.Logoff(engine, true);
            }

            // Recorded after the disconnect so that a later ReconnectDataSource with the same
            // state can undo it.
            AutoDisconnectState = state;
        }

        public static bool EnsureDataSourceUnlockedTwoFactor(ConnectionEngine engine, TwoFactorInfo mfaInfo)
        {
            bool IsConfigured(TwoFactorInfo info)
            {
                // A null info or one that is not configured counts as not configured.
                return info?.IsConfigured ?? false;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // Passes without validation when no two-factor setup is configured; otherwise
            // TwoFactorManager.Validate decides.
            return !IsConfigured(mfaInfo) || TwoFactorManager.Validate(engine, mfaInfo);
        }

        public static bool EnsureDataSourceUnlockedTwoFactorLegacy(ConnectionEngine engine)
        {
            bool IsDataSourceTwoFactorLocked(BaseConnectionDataSource source)
            {
                // In vault mode with a parent data source, the parent's lock state decides.
                // Otherwise the source is unlocked once it is checked or has no two-factor info,
                // and locked when that info is available.
                if (source.VaultMode != VaultMode.Off && source.VaultModeParentDataSource != null)
                {
                    return source.VaultModeParentDataSource.IsTwoFactorLocked;
                }

                if (source.IsTwoFactorChecked)
                {
                    return false;
                }

                if (source.TwoFactorInfo == null)
                    return false;

                return source.TwoFactorInfo.IsAvailable;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // A source that is not locked needs no prompt and counts as unlocked.
            if (!IsDataSourceTwoFactorLocked(engine.DataSource))
            {
                return true;
            }

            if (!EnsureDataSourceTwoFactorValidation(engine))
            {
                return false;
            }

            return true;
        }

        internal static bool EnsureDataSourceTwoFactorValidation(ConnectionEngine engine, bool ignoreTwoFactorChecked = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            BaseConnectionDataSource dataSource = engine.DataSource;
            TwoFactorInfo twoFactorInfo = dataSource.GetResolvedTwoFactorInfo();
            // The resolved info gets the data source's own Duo settings before validation, so
            // these four values override whatever it resolved.
            twoFactorInfo.DuoIntegrationKey = dataSource.DuoIntegrationKey;
            twoFactorInfo.DuoSecretKey = dataSource.DuoSecretKey;
            twoFactorInfo.DuoApiHostname = dataSource.DuoApiHostname;
            twoFactorInfo.DuoUsername = dataSource.DuoUsername;

            // A successful validation marks the data source as checked.
            if (TwoFactorManager.ValidateDataSourceMode(engine, twoFactorInfo))
            {
                dataSource.IsTwoFactorChecked = true;
            }
            else if (ignoreTwoFactorChecked)
            {
                // With ignoreTwoFactorChecked, a failed validation fails even if the source was
                // checked before.
                return false;
            }

            // Without ignoreTwoFactorChecked, an earlier success still counts. For example, a
            // source already checked whose validation now fails still yields true.
            return dataSource.IsTwoFactorChecked;
        }

        public static void ExtractLockInfo(out string password)
        {
            // The result is empty when there are no legacy data sources or the stamp is empty;
            // otherwise it is the stamp itself.
            password = string.Empty;

            if (OptionManager.Options.DataSourcesLegacy.Length == 0)
            {
                return;
            }


            // Side effect: updates the static VersionStamp property. It is left unchanged when
            // there are no legacy data sources.
            VersionStamp = OptionManager.Options.DataSourcesLegacy[0].VersionStamp;

            if (string.IsNullOrEmpty(VersionStamp))
            {
                return;
            }

            // Unless proven otherwise, application logon is MD5
            password = VersionStamp;
        }

        public static void Hook()
        {
            if (hooked)
            {
                return;
            }

            hooked = true;

            // Both observers ignore their arguments and only forward to the private handlers at
            // the end of this class.
            NSWorkspace.Notifications.ObserveWillSleep((a, b) => { OnWillSleepNotification(); });
            NSWorkspace.Notifications.ObserveDidWake((a, b) => { OnDidWakeNotification(); });
        }

        public static bool IsIntegratedSecurityPassword(string password)
        {
            // Compares against the MD5 marker in two ways: its hex text against the given
            // password, or its bytes against the stored hash.
            if (string.IsNullOrEmpty(IntegratedFlag))
            {
                return false;
            }
            
            if (password == IntegratedFlag)
            {
                // A string match also writes the marker bytes into OptionEncryption.Hash; this
                // method does not save them.
                OptionManager.OptionEncryption.Hash = StringUtils.HexStringToByteArray(IntegratedFlag);
                return true;
            }

            return ArrayUtils.AreEqual(OptionManager.OptionEncryption.Hash, StringUtils.HexStringToByteArray(IntegratedFlag));
        }

        /// <summary>
        /// Locks the RDM UI using the L1 method.
        /// If there is no password configured, a configure dialog will open.
        /// </summary>
        public static void Lock(bool minimize, bool isAutomatic = false)
        {
            if (IsLocked)
            {
                return;
            }

            if (!CanLockApplication)
            {
                // A manual lock with nothing configured offers to configure it now; choice 0 opens
                // the Security options panel. An automatic lock returns silently.
                if (!isAutomatic)
                {
                    var result = AvaloniaDialogHelper.ShowChoicePrompt(new ChoicePromptParameters(EngineCurrencyManager.DataSourceEngine, MsgResources.TheApplicationLockIsNotConfiguredDoYouWantToConfigureItNow, "Lock",
                                                               new[]
                                                               {
                                                                   new ChoiceItemViewModel(0, UIResources.lblConfigureNow),
                                                                   new ChoiceItemViewModel(1, UIResources.lblCancel)
                                                               }));

                    if (!result.Cancelled && result.Result == 0)
                    {
                        ActionService.ShowOptions(OptionPanel.Security);
                    }
                }

                return;
            }

            // Set before the UI lock so that a repeated call during locking returns at the top.
            IsLocked = true;

            UIService.LockUI();
        }

        /// <summary>
        /// The numbers follow the Win32 LogonUser logon-provider constants, so renumbering them
        /// breaks any mapping to that API.
        /// </summary>
        internal enum LogonProvider
        {
            Default = 0,
            WinNT35 = 1,
            WinNT40 = 2,
            WinNT50 = 3
        }

        /// <summary>
        /// The numbers follow the Win32 LogonUser logon-type constants, which is why the sequence
        /// skips 6.
        /// </summary>
        internal enum LogonType
        {
            Interactive = 2,
            Network = 3,
            Batch = 4,
            Service = 5,
            Unlock = 7,
            NetworkClearText = 8,
            NewCredentials = 9
        }

        public static void ReconnectDataSource(ConnectionEngine engine, AutoDisconnectState state)
        {
            // Only undoes a disconnect of the same kind, so activity after a standby disconnect
            // does not reconnect through the idle path, and the reverse.
            if (AutoDisconnectState != state)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            // When automatic reconnect is not set to True, the state stays as it is and the data
            // source stays disconnected.
            if (engine.Context.DataSourceSettings.AutoLockAutomaticallyReconnectOnActivity != DefaultBoolean.True)
            {
                return;
            }

            try
            {
                // The refresh runs through ThreadManager.Invoke, and the view is refreshed only
                // when RefreshConnections reports true.
                ThreadManager.Invoke(() =>
                {
                    if (ConnectionManager.RefreshConnections(engine))
                    {
                        UIService.RefreshView();
                    }
                });
            }
            finally
            {
                // In finally so the state returns to None even if the refresh throws.
                AutoDisconnectState = AutoDisconnectState.None;
            }
        }

        public static void SaveApplicationLogon(string password, int nIterations = 1000)
        {
            // Encrypted mode keeps the password in memory, derives salt and key with nIterations,
            // and re-encrypts the local key. It then rekeys personal files from no key to the new
            // master key.
            if (OptionManager.Options.ApplicationPasswordEncrypt)
            {
                OptionManager.Options.ApplicationPassword = StringUtils.ToSecureString(password);
                // Generate salt, encryption key
                UnsafeAdvancedEncryptionManager.GenerateEncryptionInfo(password, nIterations);
                OptionManager.OptionEncryption.LocalKeyStored = UnsafeAdvancedEncryptionManager.ApplicationPasswordEncrypt(Business.Shared.Managers.LocalEncryptionManager.Key, null);
                OptionManager.OptionEncryption.IsEncryptedByLock = true;
                TemplateManager.RekeyMyPersonnalFiles(null, UnsafeAdvancedEncryptionManager.Masterkey);
            }
            else
            {
                // Plain mode stores a password hash of the UTF-8 bytes with a fixed 10000
                // iterations; nIterations is used only in encrypted mode.
                byte[] passwordBytes = Daldevel.Cryptography.Utils.StringToUtf8ByteArray(password);
                OptionManager.OptionEncryption.Hash = Daldevel.Cryptography.Managed.HashPassword(passwordBytes, 10000);
            }

            OptionManager.SaveOptions();
            OptionManager.SaveOptionsEncryption();

            // Reset after saving so the CanLock* properties recompute from the new password on
            // their next read.
            canLockWithApplicationPasswordSet = false;
            canLockWithWindowsPasswordSet = false;
        }

        public static void SaveIntegratedFlag()
        {
            // Stores the marker bytes as the hash, which the byte comparison in
            // IsIntegratedSecurityPassword then matches. The cached CanLockWithWindowsPassword
            // value is not reset here.
            OptionManager.OptionEncryption.Hash = StringUtils.HexStringToByteArray(IntegratedFlag);
            OptionManager.SaveOptionsEncryption();
        }

        /// <summary>
        /// Verifies if the specified password matches the L1 LOCK password.
        /// </summary>
        /// <param name="password"></param>
        /// <returns>True is the specified password matched the L1 LOCK password.</returns>
        public static bool ValidateApplicationLogon(string password)
        {
            if (OptionManager.Options.ApplicationPasswordEncrypt)
            {
                if (!string.IsNullOrEmpty(OptionManager.Options.EncryptionInfo))
                {
                    // In encrypted mode, an existing EncryptionInfo means the password is checked
                    // against it.
                    return UnsafeAdvancedEncryptionManager.VerifyApplicationPassword(password);
                }
                else if (OptionManager.Options.ApplicationPassword == null)
                {
                    // Try to convert previous 'EncryptionInfo'-missing implementation by
                    // using the new parameters. This manager will produce an error if setting a password
                    // which is not the same as RDM's previous built-in password.
                    if (UnsafeAdvancedEncryptionManager.LocalDecryptWithPassword(OptionManager.Options.EncryptedDataSourcesPlain[0], password) != null)
                    {
                        UnsafeAdvancedEncryptionManager.GenerateEncryptionInfo(password);
                        OptionManager.SaveOptions(true);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Otherwise compares directly with the password already held in memory.
                    return password == StringUtils.FromSecureString(OptionManager.Options.ApplicationPassword);
                }
            }
            else
            {
                byte[] passwordBytes = Daldevel.Cryptography.Utils.StringToUtf8ByteArray(password);
                // MD5 backward compatibility.
                string versionStamp;
                ExtractLockInfo(out versionStamp);

                if (!string.IsNullOrEmpty(versionStamp))
                {
                    // A legacy MD5 stamp exists: the password's MD5 must equal it. On a match the
                    // hash is upgraded to a 10000-iteration password hash in memory and every data
                    // source stamp is cleared; this method does not save options.
                    if (StringUtils.NullToEmpty(UnsafeEncryptionManager.CalculateMD5(password)) == StringUtils.NullToEmpty(versionStamp))
                    {
                        OptionManager.OptionEncryption.Hash = Daldevel.Cryptography.Managed.HashPassword(passwordBytes, 10000);

                        if (DataSourceManager.DataSources.Length > 0)
                        {
                            foreach (var dataSourceInfo in DataSourceManager.DataSources)
                            {
                                dataSourceInfo.VersionStamp = null;
                            }
                        }
                        return true;
                    }

                    return false;
                }
                else
                {
                    // With no legacy stamp, the stored salted hash decides.
                    return Daldevel.Cryptography.Managed.VerifyPassword(passwordBytes, OptionManager.OptionEncryption.Hash);
                }
            }
        }

        public static bool ValidateIntegratedSecurity(string username, string password)
        {
            // Forwards the credentials to AuthenticationService and returns its result.
            return AuthenticationService.AuthenticateUser(username, password);
        }

        private static void OnDidWakeNotification()
        {
            ConnectionEngine engine = EngineCurrencyManager.DataSourceEngine;
            // Reconnects after wake only when both automatic reconnect and lock on standby are
            // True. The StandBy state limits this to undoing a sleep disconnect.
            if (engine.Context.DataSourceSettings.AutoLockAutomaticallyReconnectOnActivity == DefaultBoolean.True && engine.Context.DataSourceSettings.AutoLockOnStandby == DefaultBoolean.True)
            {
                ReconnectDataSource(engine, AutoDisconnectState.StandBy);
            }
        }

        private static void OnWillSleepNotification()
        {
            ConnectionEngine engine = EngineCurrencyManager.DataSourceEngine;
            // Disconnects on sleep only when lock on standby is True, recording StandBy so the
            // wake handler can match it.
            if (engine.Context.DataSourceSettings.AutoLockOnStandby == DefaultBoolean.True)
            {
                DisconnectDataSource(engine, AutoDisconnectState.StandBy);
            }
        }
    }
}
