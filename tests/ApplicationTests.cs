using System.Diagnostics;
using Daldevel.RemoteDesktopManager.Managers;
using Foundation;

namespace Daldevel.Tests
{
    [Collection("App state")]
    public class ApplicationTests : DataFolderTests
    {
        [Fact]
        public void ASecondInstanceIsRefused()
        {
            // The "application" is a copy of sleep under a name of its own, run once, then twice.
            var program = Path.Combine(folder, "rdm" + Random.Shared.Next(100000, 999999));
            File.Copy("/bin/sleep", program);
            File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            var bundle = NSBundle.MainBundle.BundleIdentifier;
            NSBundle.MainBundle.BundleIdentifier = Path.GetFileName(program);
            InstanceManager.OneInstance = true;
            using var first = Process.Start(program, "30");
            try
            {
                Assert.True(InstanceManager.CheckInstance());
                using var second = Process.Start(program, "30");
                Assert.False(InstanceManager.CheckInstance(true));
                second.Kill();
            }
            finally
            {
                first.Kill();
                NSBundle.MainBundle.BundleIdentifier = bundle;
                InstanceManager.OneInstance = false;
            }
        }

        [Fact]
        public void TheFreeEditionsOptionsAreMigrated()
        {
            var options = FileManager.ApplicationSupportDirectory;
            Directory.CreateDirectory(options + ".free");
            File.WriteAllText(Path.Combine(options + ".free", "RemoteDesktopManagerFree.cfg"), "<Option />");

            EditionMigrationManager.AttemptToMigrate(true);

            Assert.Equal("<Option />", File.ReadAllText(Path.Combine(options, "RemoteDesktopManager.cfg")));
            Assert.False(Directory.Exists(options + ".free"));
            Assert.True(File.Exists(Path.Combine(options + ".free.bak", "RemoteDesktopManagerFree.cfg")));
        }
    }
}
