/*
 * Checks the option files that the static option managers read and write in each test's data
 * folder. This covers values saved and loaded back, the backup read when the file is damaged,
 * defaults and a new local key when files are missing, and secrets moved into the encrypted
 * sensitive file. Further tests cover options taking effect: the proxy applied to web requests,
 * the language made current, the local log, a file watcher and user defaults.
 */
using System.Net;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Shared.Managers;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    [Collection("App state")]
    // The app keeps its options in static managers: these tests run one after the other, each in its own data folder.
    public class OptionTests : DataFolderTests
    {
        [Fact]
        public void OptionsAreWrittenAndReadBack()
        {
            var service = new OptionService();
            service.PingTimeout = 250;
            OptionManager.Options.CheckForServerCertificateRevocation = true;     // its default: not written, read back
            service.SaveOptions(true);
            // Values changed after saving must be replaced by the load.
            service.PingTimeout = 1;
            OptionManager.Options.CheckForServerCertificateRevocation = false;

            service.LoadOptions();

            Assert.Equal(250, service.PingTimeout);
            Assert.True(OptionManager.Options.CheckForServerCertificateRevocation);
            // The option file sits under the config directory of the test folder.
            Assert.StartsWith(Path.Combine(folder, "config"), new FileService().CurrentOptionFileName);
            Assert.Contains("<PingTimeout>250</PingTimeout>", File.ReadAllText(FileManager.CurrentOptionFileName));
        }

        [Fact]
        public void TheBackupIsReadWhenTheOptionFileIsDamaged()
        {
            OptionManager.Options.PingTimeout = 300;
            // Saving 300 and then 400 leaves 300 in the backup. Damaging the option file makes the
            // load fall back to the backup and give 300.
            OptionManager.SaveOptions(true);
            OptionManager.Options.PingTimeout = 400;
            OptionManager.SaveOptions(true);
            File.WriteAllText(FileManager.CurrentOptionFileName, "<Option><PingTimeout>");

            OptionManager.LoadOptions();

            Assert.Equal(300, OptionManager.Options.PingTimeout);
        }

        [Fact]
        public void MissingFilesGiveDefaultsAndANewLocalKey()
        {
            OptionManager.LoadOptions();
            OptionManager.LoadSensitiveOptions();

            // With no encryption file, a new local key of length 32 is made and the file is
            // written.
            Assert.Equal(32, OptionManager.OptionEncryption.LocalKeyStored.Length);
            Assert.True(File.Exists(FileManager.CurrentOptionEncryptionFileName));
            Assert.True(OptionManager.OptionSensitive.IsLoaded);
            Assert.Empty(OptionManager.OptionSensitive.DataSources);
            // A new sensitive file has had no migration yet, so its version is 0.
            Assert.Equal(0, OptionManager.OptionSensitive.MigrationVersion);
        }

        [Fact]
        public void MigrationMovesSecretsToTheEncryptedSensitiveFile()
        {
            OptionManager.LoadOptions();
            OptionManager.LoadSensitiveOptions();
            // The local key is set before migration so that the sensitive file can be written
            // encrypted with it.
            LocalEncryptionManager.Key = OptionManager.OptionEncryption.LocalKeyStored;
            OptionManager.Options.TwoFactorDuo = "duo-secret";
            OptionManager.Options.SshAlgorithmKexString = "curve25519-sha256";

            OptionManager.MigrateOptionsToSensitive();

            // The main options lose both values. TwoFactorDuo may come back null or empty, so both
            // are accepted.
            Assert.Equal(string.Empty, OptionManager.Options.TwoFactorDuo ?? string.Empty);
            Assert.Null(OptionManager.Options.SshAlgorithmKexString);
            // The secret appears in plain text in neither file.
            Assert.DoesNotContain("duo-secret", Encoding.UTF8.GetString(File.ReadAllBytes(FileManager.CurrentOptionSensitiveFileName)));
            Assert.DoesNotContain("duo-secret", File.ReadAllText(FileManager.CurrentOptionFileName));

            // Reading the sensitive file back decrypts both values and shows migration version 1.
            OptionManager.LoadSensitiveOptions();

            Assert.Equal("duo-secret", OptionManager.OptionSensitive.TwoFactorDuo);
            Assert.Equal("curve25519-sha256", OptionManager.OptionSensitive.SshAlgorithmKexString);
            Assert.Equal(1, OptionManager.OptionSensitive.MigrationVersion);
        }

        [Fact]
        public void TheProxyOptionIsAppliedToRequests()
        {
            OptionManager.Options.DefaultProxy = new ProxySettings { ProxySettingType = ProxySettingType.Custom, Address = "127.0.0.1", Port = 3128, BypassList = "127.0.0.2" };
#pragma warning disable SYSLIB0014
            var request = WebRequest.Create("http://127.0.0.1:8080/");
#pragma warning restore SYSLIB0014

            ProxyManager.ApplyProxy(request);

            // Requests to other hosts go through the proxy, while the bypass host does not.
            Assert.Equal(new Uri("http://127.0.0.1:3128/"), request.Proxy.GetProxy(new Uri("http://127.0.0.1:8080/")));
            Assert.True(request.Proxy.IsBypassed(new Uri("http://127.0.0.2/")));

            // Direct means no proxy at all: GetWebProxy gives null and ApplyProxy clears the
            // request's proxy.
            OptionManager.Options.DefaultProxy.ProxySettingType = ProxySettingType.Direct;
            Assert.Null(new ProxyService().GetWebProxy());
            ProxyManager.ApplyProxy(request);
            Assert.Null(request.Proxy);
        }

        [Fact]
        public void TheLanguageOfTheOptionsBecomesTheCurrentOne()
        {
            var localization = new LocalizationService();
            try
            {
                OptionManager.Options.CurrentLanguage = "fr-FR";
                OptionManager.SaveOptions(true);
                // Loading the saved options makes their language the current one.
                OptionManager.LoadOptions();

                Assert.Equal("fr-FR", localization.CurrentLanguage);
                Assert.True(localization.IsFrench);
                // This string stays Unknown with French current.
                Assert.Equal("Unknown", localization.CreatedByUnknown);
                Assert.Equal("French", new LanguageInfo("French", "fr-FR", "1").ToString());

                // Older names of a language are read as their current ones.
                OptionManager.Options.CurrentLanguage = "zh-CHS";
                OptionManager.SaveOptions(true);
                OptionManager.LoadOptions();

                // zh-CHS is rewritten to zh-Hans on load, both in the options and in the current
                // culture.
                Assert.Equal("zh-Hans", OptionManager.Options.CurrentLanguage);
                Assert.Equal("zh-Hans", localization.CurrentCulture.Name);
            }
            finally
            {
                // Both the option and the manager are reset so that later tests run in English.
                OptionManager.Options.CurrentLanguage = "en-US";
                LocalizationManager.CurrentLanguage = "en-US";
            }
        }

        [Fact]
        public void TheLocalLogAndAWatchedFolderSeeTheirEvents()
        {
            // The log line goes to the connection log file in the data folder.
            new LocalLogService().InsertLog(default, "Session opened");
            Assert.Contains("Session opened", File.ReadAllText(FileManager.ConnectionLogFileName));

            var watched = Directory.CreateDirectory(Path.Combine(folder, "watched")).FullName;
            // The watcher from FileService reports the creation of new.rdm through Changed with
            // ChangeType Created, which is why the test subscribes to Changed.
            var watcher = new FileService().CreateFileSystemWatcher();
            watcher.Path = watched;
            watcher.NotifyFilter = NotifyFilters.CreationTime;
            var created = new TaskCompletionSource<FileSystemEventArgs>();
            // TrySetResult keeps the first event if several arrive.
            watcher.Changed += (sender, e) => created.TrySetResult(e);
            watcher.EnableRaisingEvents = true;

            File.WriteAllText(Path.Combine(watched, "new.rdm"), "");

            // Waits at most five seconds for the event.
            Assert.True(created.Task.Wait(5000));
            Assert.Equal((WatcherChangeTypes.Created, "new.rdm"), (created.Task.Result.ChangeType, created.Task.Result.Name));
            watcher.EnableRaisingEvents = false;
        }

        [Fact]
        public void UserDefaultFlagsKeepTheirValues()
        {
            // The flag is turned off and back on, ending as it started.
            Assert.True(UserDefaultsManager.ApplePressAndHoldEnabled);
            UserDefaultsManager.ApplePressAndHoldEnabled = false;
            Assert.False(UserDefaultsManager.ApplePressAndHoldEnabled);
            UserDefaultsManager.ApplePressAndHoldEnabled = true;
            Assert.True(UserDefaultsManager.ApplePressAndHoldEnabled);

            // The install ID reads the same each time it is read.
            Assert.Equal(UserDefaultsManager.ApplicationInstallUniqueID, UserDefaultsManager.ApplicationInstallUniqueID);
            // No override is set in this environment.
            Assert.Null(UserDefaultsManager.IsDevelopmentComputerOverride);
        }
    }
}
