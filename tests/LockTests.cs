/*
 * Exercises the application lock and the auto-disconnect of data sources through the static
 * LockManager, LockService and option managers. The constructor gives each test an empty option
 * file, loaded options, no data sources, the stored local key and no saved logon, in the unlocked
 * state. Passwords for the lock screen are fed through Console.In, one line per prompt in order.
 * Engine builds a logged-in local data source whose settings turn on auto-lock on standby and
 * reconnection on activity.
 */
using AppKit;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Shared.Managers;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // The application lock over the app's own options, each test in its own data folder.
    [Collection("App state")]
    public class LockTests : DataFolderTests
    {
        public LockTests()
        {
            // A fresh option file: the managers keep the options that they hold when there is none.
            Directory.CreateDirectory(Path.GetDirectoryName(FileManager.CurrentOptionFileName));
            File.WriteAllText(FileManager.CurrentOptionFileName, "<Option />");
            OptionManager.LoadOptions();
            OptionManager.LoadSensitiveOptions();
            // With no data source, none (such as a fingerprint-protected one) can make the app
            // lockable.
            OptionManager.OptionSensitive.DataSources = Array.Empty<BaseConnectionDataSource>();
            LocalEncryptionManager.Key = OptionManager.OptionEncryption.LocalKeyStored;
            // Every test checks lock state from this baseline: no logon saved and not locked.
            LockManager.ClearApplicationLogon();
            LockManager.IsLocked = false;
        }

        static ConnectionEngine Engine(DefaultBoolean goOffline = DefaultBoolean.False)
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = new BaseConnectionDataSource { Name = "Local", IsLogged = true } };
            engine.DataSourceSettings.AutoLockOnStandby = DefaultBoolean.True;
            engine.DataSourceSettings.AutoLockAutomaticallyReconnectOnActivity = DefaultBoolean.True;
            // Decides whether an auto-disconnect takes the engine offline; only the idle test
            // passes True.
            engine.DataSourceSettings.AutoLockGoOfflineIfAvailable = goOffline;
            engine.DataSourceSettings.AutoLockTimeOut = 5;
            return engine;
        }

        [Fact]
        public void TheAppLocksAndOnlyItsPasswordUnlocksIt()
        {
            LockManager.SaveApplicationLogon("correct horse");
            // Two lines, one per password prompt: the first is read by Lock, the second by LockUI.
            Console.SetIn(new StringReader("wrong\ncorrect horse\n"));

            LockManager.Lock(false);            // the lock screen is given a wrong password
            Assert.True(LockManager.IsLocked);
            RemoteDesktopManager.Kernel.UIService.LockUI();     // then the right one
            Assert.False(LockManager.IsLocked);

            Assert.False(LockManager.ValidateApplicationLogon("wrong"));
            Assert.True(LockManager.ValidateApplicationLogon("correct horse"));
            // Saving the logon writes the encryption option file.
            Assert.True(File.Exists(FileManager.CurrentOptionEncryptionFileName));
        }

        [Fact]
        public void TheAppStartsLockedOnlyWhenItsLockIsSetUp()
        {
            ILockService service = new LockService();

            // With no logon saved, the service stays unlocked at start.
            service.EnsureLockedIfNeeded();
            Assert.False(service.IsLocked);

            LockManager.SaveApplicationLogon("correct horse");
            service.EnsureLockedIfNeeded();
            Assert.True(service.IsLocked);
        }

        [Fact]
        public void WithoutAPasswordTheLockIsNotSetUp()
        {
            // A fresh folder has no application password, so Lock leaves the app unlocked.
            Assert.False(LockManager.CanLockApplication);

            LockManager.Lock(false);

            Assert.False(LockManager.IsLocked);
        }

        [Fact]
        public void AnEncryptingPasswordKeepsTheLocalKeyUnderItsMasterKey()
        {
            var localKey = LocalEncryptionManager.Key;
            // With this set, saving the password puts the local key under a master key that the
            // password opens, so the stored copy differs from the key in use.
            OptionManager.Options.ApplicationPasswordEncrypt = true;
            LockManager.SaveApplicationLogon("s3cret");

            Assert.True(OptionManager.OptionEncryption.IsEncryptedByLock);
            Assert.NotEqual(localKey, OptionManager.OptionEncryption.LocalKeyStored);
            // Validation is case sensitive: S3cret fails where s3cret passes.
            Assert.False(LockManager.ValidateApplicationLogon("S3cret"));
            Assert.True(LockManager.ValidateApplicationLogon("s3cret"));

            // The next start: the data source waits until the password given to the lock screen opens the master key,
            // which opens the local key.
            OptionManager.Options.ApplicationPassword = null;
            // Clearing the key and the current engine recreates a start in which nothing has been
            // unlocked yet.
            LocalEncryptionManager.Key = null;
            EngineCurrencyManager.CurrentEngine = null;
            DataSourceManager.OpenDefaultDataSource();
            // Without the local key, the default data source is not opened.
            Assert.Null(EngineCurrencyManager.CurrentEngine);
            Console.SetIn(new StringReader("s3cret\n"));
            // Reading s3cret unlocks the app, restores the local key and then opens the data
            // source.
            RemoteDesktopManager.Kernel.UIService.LockUI();
            Assert.Equal(localKey, LocalEncryptionManager.Key);
            Assert.NotNull(EngineCurrencyManager.CurrentEngine.DataSource);

            // Clearing the logon also drops the master key.
            LockManager.ClearApplicationLogon();
            Assert.False(LockManager.CanLockWithApplicationPassword);
            Assert.Null(UnsafeAdvancedEncryptionManager.Masterkey);
        }

        [Fact]
        public void ALegacyPasswordStampIsCheckedAndUpgraded()
        {
            // A data source stamp holding the MD5 of a password counts as a legacy application
            // password.
            OptionManager.Options.DataSourcesLegacy = new[] { new BaseConnectionDataSource { VersionStamp = UnsafeEncryptionManager.CalculateMD5("old") } };

            Assert.True(LockManager.CanLockWithApplicationPassword);
            Assert.False(LockManager.ValidateApplicationLogon("new"));
            // A correct legacy password stores a Hash in the encryption options, which upgrades
            // the check.
            Assert.True(LockManager.ValidateApplicationLogon("old"));
            Assert.NotNull(OptionManager.OptionEncryption.Hash);
        }

        [Fact]
        public void TheIntegratedFlagLocksWithTheSystemPasswordWhichNothingHereAccepts()
        {
            // Marks the lock as using the account password; no password validates against it in
            // this environment.
            LockManager.SaveIntegratedFlag();

            Assert.True(LockManager.CanLockWithWindowsPassword);
            Assert.False(LockManager.ValidateIntegratedSecurity(Environment.UserName, "anything"));
        }

        [Fact]
        public void AFingerprintProtectedDataSourceCanLockTheApp()
        {
            OptionManager.OptionSensitive.DataSources = new[] { new BaseConnectionDataSource() };
            // A fingerprint-protected source makes the app lockable without a password. The policy
            // evaluation here does not succeed, so the lock holds.
            LockManager.ProtectWithFingerprint = true;

            LockManager.Lock(false);

            Assert.True(LockManager.IsLocked);
            Assert.False(Daldevel.RemoteDesktopManager.Services.LocalAuthenticationHelper.EvaluatePolicy(true, "Unlock").HasSucceeded);
        }

        [Fact]
        public void SleepDisconnectsTheDataSourceAndWakingReconnectsIt()
        {
            var engine = Engine();
            // The sleep handling acts on the current engine, so the engine is set before the
            // notifications are posted.
            EngineCurrencyManager.CurrentEngine = engine;
            LockManager.Hook();

            // WillSleep logs the source out and records StandBy. DidWake logs it back in and
            // resets the state to None.
            NSWorkspace.SharedWorkspace.NotificationCenter.PostNotificationName(NSWorkspace.WillSleepNotification, null);
            Assert.False(engine.DataSource.IsLogged);
            Assert.Equal(AutoDisconnectState.StandBy, LockManager.AutoDisconnectState);

            NSWorkspace.SharedWorkspace.NotificationCenter.PostNotificationName(NSWorkspace.DidWakeNotification, null);
            Assert.True(engine.DataSource.IsLogged);
            Assert.Equal(AutoDisconnectState.None, LockManager.AutoDisconnectState);
        }

        [Fact]
        public void AnIdleDataSourceGoesOfflineAndComesBackOnActivityWithinItsTimeOut()
        {
            var engine = Engine(DefaultBoolean.True);
            // An idle disconnect with goOffline True takes the engine offline.
            LockManager.DisconnectDataSource(engine, AutoDisconnectState.Idle);
            Assert.True(engine.IsOffline);

            // 600,000 ms is ten minutes, which the test expects to exceed the AutoLockTimeOut of 5
            // from Engine. 1,000 ms is expected to fall within it and reconnect.
            LockManager.CheckDisconnectState(engine, 10 * 60 * 1000);
            Assert.True(engine.IsOffline);

            LockManager.CheckDisconnectState(engine, 1000);
            Assert.False(engine.IsOffline);
            Assert.Equal(AutoDisconnectState.None, LockManager.AutoDisconnectState);
        }

        [Fact]
        public void GoogleAuthenticatorPassesWithTheCurrentCodeOnlyAndAFactorWithoutItsDescriptorNever()
        {
            // The descriptor registry is static and shared, so the descriptor is registered only
            // if an earlier test or start has not done so.
            if (TwoFactorManager.Find(TwoFactorAuthenticationType.GoogleAuthenticator) == null)
                TwoFactorManager.Register(new GoogleAuthenticatorTwoFactorDescriptor());     // as the app's start does
            var engine = Engine();
            var info = new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.GoogleAuthenticator, Secret = "JBFHX9CSUMMI2IFV" };
            var totp = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(info.Secret));
            // The first line is the code for now and the second the code five minutes ahead. The
            // two checks that pass info consume them in that order.
            Console.SetIn(new StringReader($"{totp.ComputeTotp()}\n{totp.ComputeTotp(DateTime.UtcNow.AddMinutes(5))}\n"));

            // Passing no two-factor info succeeds without reading a code.
            Assert.True(LockManager.EnsureDataSourceUnlockedTwoFactor(engine, null));
            Assert.True(LockManager.EnsureDataSourceUnlockedTwoFactor(engine, info));
            // The code for five minutes later is refused.
            Assert.False(LockManager.EnsureDataSourceUnlockedTwoFactor(engine, info));

            var yubikey = new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Yubikey, Secret = "cccccbcgujhi" };
            engine.DataSource.TwoFactorInfo = yubikey;
            // No descriptor is registered for Yubikey, so its check fails. The legacy check and
            // the server-mode validation also fail here.
            Assert.False(LockManager.EnsureDataSourceUnlockedTwoFactor(engine, yubikey));
            Assert.False(LockManager.EnsureDataSourceUnlockedTwoFactorLegacy(engine));
            Assert.False(new Daldevel.RemoteDesktopManager.Services.TwoFactorService().ValidateServerMode(info));
        }
    }
}
