/*
 * Tests app-wide behaviour that runs through static managers: the single-instance check, moving
 * the free edition's options, finding an update on the feed, choosing the default data source, and
 * making the local data source on a first run. The tests change shared state: the bundle
 * identifier, options, the current engine, event handlers and environment variables. Several of
 * them put that state back in finally blocks so a failed assert does not leave it behind. The
 * update test reads its feed from Serve, a listener on this machine whose address reaches the app
 * through an environment variable.
 */
using System.Diagnostics;
using System.Net;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Sparkle;
using Foundation;

namespace Daldevel.Tests
{
    /// <summary>
    /// xUnit does not run classes of the same collection in parallel, so this class never overlaps
    /// others that use the same static managers.
    /// </summary>
    [Collection("App state")]
    public class ApplicationTests : DataFolderTests
    {
        [Fact]
        public void ASecondInstanceIsRefused()
        {
            // The "application" is a copy of sleep under a name of its own, run once, then twice.
            var program = Path.Combine(folder, "rdm" + Random.Shared.Next(100000, 999999));
            // The copy gets a random six-digit suffix, for example rdm482913, so only the
            // processes this test starts carry its name.
            File.Copy("/bin/sleep", program);
            // The copy must be executable by the user to be started at all.
            File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            var bundle = NSBundle.MainBundle.BundleIdentifier;
            // The test relies on the instance check counting processes named after the bundle
            // identifier. The old identifier is kept in bundle and put back in finally.
            NSBundle.MainBundle.BundleIdentifier = Path.GetFileName(program);
            InstanceManager.OneInstance = true;
            // The argument makes sleep run 30 seconds, long enough to outlast the asserts; finally
            // kills it.
            using var first = Process.Start(program, "30");
            try
            {
                // Only one process of that name is running, so the check passes.
                Assert.True(InstanceManager.CheckInstance());
                using var second = Process.Start(program, "30");
                // With a second copy running, the check is expected to refuse.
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

            // The free edition's options sit in the same folder name with ".free" appended.
            // Migration is expected to copy its .cfg under the new name and keep the old folder
            // only as ".free.bak".
            EditionMigrationManager.AttemptToMigrate(true);

            Assert.Equal("<Option />", File.ReadAllText(Path.Combine(options, "RemoteDesktopManager.cfg")));
            Assert.False(Directory.Exists(options + ".free"));
            Assert.True(File.Exists(Path.Combine(options + ".free.bak", "RemoteDesktopManagerFree.cfg")));
        }

        /// <summary>
        /// Row one expects 1.2.0 to be found and one updater check. Row two expects 2.0.0, a new
        /// major release, to be found while the updater is not asked to check.
        /// </summary>
        [Theory]
        [InlineData("1.0.5", "1.2.0", "1.2.0", 1)]     // the newest of the feed is found and the updater asked to check
        [InlineData("1.0.5", "2.0.0", "2.0.0", 0)]     // a new major release is found but not offered
        public void AnUpdateIsFoundOnTheFeed(string first, string last, string found, int checks)
        {
            // The feed lists three items, 0.9, first and last, and the test expects the newest one
            // to be reported.
            using var feed = Serve("<rss xmlns:sparkle=\"http://www.andymatuschak.org/xml-namespaces/sparkle\" version=\"2.0\"><channel><title>RDM</title>" +
                $"<item><title>old</title><enclosure url=\"http://127.0.0.1/a.zip\" sparkle:version=\"0.9\" /></item>" +
                $"<item><title>a</title><enclosure url=\"http://127.0.0.1/b.zip\" sparkle:version=\"{first}\" /></item>" +
                $"<item><title>b</title><enclosure url=\"http://127.0.0.1/c.zip\" sparkle:version=\"{last}\" /></item></channel></rss>");
            // The updater's check count is shared and cumulative, so only the difference from
            // before counts.
            var before = SUUpdater.SharedUpdater.UpdateChecks;

            new Daldevel.RemoteDesktopManager.Services.UpdateService().CheckForUpdateAsync();

            // ToString(3) keeps major, minor and build, so version 1.2.0 gives "1.2.0".
            Assert.Equal(found, UpdateManager.NewVersion?.ToString(3));
            Assert.Equal(checks, SUUpdater.SharedUpdater.UpdateChecks - before);
            if (checks > 0)
            {
                // The {0} placeholder in RDM_UPDATE_FEED_URL is expected to be filled with
                // "RemoteDesktopManager" and handed to the updater.
                Assert.Equal(feed.Prefixes.Single() + "RemoteDesktopManager.xml", SUUpdater.SharedUpdater.FeedURL.AbsoluteString);
                // The first item of the update history is expected to be the running version.
                Assert.Equal(ApplicationManager.Version, UpdateManager.GetUpdateHistory().Items[0].Version);
            }
        }

        [Fact]
        public void TheDefaultDataSourceIsSelectedUnlessAHandlerRefuses()
        {
            var service = new Daldevel.RemoteDesktopManager.Services.DataSourceService();
            var local = new XmlConnectionDataSource { ID = Guid.NewGuid(), Name = "Local" };
            var shared = new XmlConnectionDataSource { ID = Guid.NewGuid(), Name = "Shared", IsDefault = true, UserName = "alice" };
            // Only shared is marked as default; local starts as the current one.
            OptionManager.OptionSensitive.DataSources = new BaseConnectionDataSource[] { local, shared };
            EngineCurrencyManager.CurrentEngine = new Daldevel.RemoteDesktopManager.Engine.ConnectionEngine { DataSource = local };
            // This handler refuses every change from one data source to another.
            Func<BaseConnectionDataSource, BaseConnectionDataSource, bool> refuse = (current, next) => false;
            BaseConnectionDataSource changed = null;
            Action<BaseConnectionDataSource> onChanged = ds => changed = ds;
            DataSourceManager.DataSourceChanged += onChanged;
            try
            {
                // The lookup by "local" is expected to find the source named "Local", regardless
                // of case.
                Assert.Same(local, service.FindDataSource("local"));
                // Credentials for the PowerShell lookup are found by the data source's ID string
                // and carry its user name.
                Assert.Equal("alice", service.FindPowerShellCredentials(shared.ID.ToString()).UserName);

                DataSourceManager.DataSourceChanging += refuse;
                // With the refusing handler attached, selection is expected to keep local.
                service.SelectDataSource();
                Assert.True(service.IsCurrent(local));

                DataSourceManager.DataSourceChanging -= refuse;
                // Once the handler is removed, selection moves to the default source, and the
                // changed event receives it.
                service.SelectDataSource();
                Assert.True(service.IsCurrent(shared));
                Assert.Same(shared, changed);
            }
            finally
            {
                // Removing the handler again in finally also covers an assert that fails before
                // the earlier removal runs.
                DataSourceManager.DataSourceChanging -= refuse;
                DataSourceManager.DataSourceChanged -= onChanged;
            }
        }

        [Fact]
        public void TheStartOpensTheLocalDataSourceMadeInTheDataFolderOnTheFirstRun()
        {
            // The test's fresh data folder has no options yet, so this behaves as a first run with
            // no data sources.
            OptionManager.LoadOptions();
            EngineCurrencyManager.CurrentEngine = null;

            DataSourceManager.OpenDefaultDataSource();

            // The first run is expected to make exactly one data source, an XML one, whose file
            // lies under the test's folder.
            var local = Assert.IsType<XmlConnectionDataSource>(Assert.Single(DataSourceManager.DataSources));
            Assert.StartsWith(folder, local.FileName);
            Assert.True(File.Exists(local.FileName));
            Assert.Same(local, EngineCurrencyManager.CurrentEngine.DataSource);
            var entry = new Daldevel.RemoteDesktopManager.Business.Connection { ID = Guid.NewGuid(), Name = "web" };
            // The entry is written to the file so the second opening can be checked against it.
            local.SaveConnections(null, new[] { entry });

            // The next run opens the same data source, with its entries.
            EngineCurrencyManager.CurrentEngine = null;
            DataSourceManager.OpenDefaultDataSource();

            // The second run is expected to reopen the same data source by ID, not make a new one.
            Assert.Equal(local.ID, Assert.Single(DataSourceManager.DataSources).ID);
            Assert.Equal(entry.ID, Assert.Single(EngineCurrencyManager.CurrentEngine.Connections).ID);
        }

        // A web server on this machine that answers every request with the text; RDM_UPDATE_FEED_URL points at it.
        private static HttpListener Serve(string answer)
        {
            var listener = new HttpListener();
            // The port comes from the process ID; process 4321 gives 19321, always within 19000 to
            // 19999.
            var port = 19000 + Environment.ProcessId % 1000;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // A background loop answers every request with the same text until the listener stops;
            // the caller disposes the listener to end it.
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(answer));
                    // Closing the response sends it to the client.
                    context.Response.Close();
                }
            });
            // The doubled braces leave a literal {0} in the URL for the app to fill in.
            Environment.SetEnvironmentVariable("RDM_UPDATE_FEED_URL", $"http://127.0.0.1:{port}/{{0}}.xml");
            return listener;
        }
    }
}
