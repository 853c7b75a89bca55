using System.Diagnostics;
using System.Reflection;

namespace Daldevel.Tests
{
    // The app's start through its real Main: the program is run in the test's own data folder.
    [Collection("App state")]
    public class AppStartTests : DataFolderTests
    {
        internal static readonly string program = typeof(AppStartTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RemoteDesktopManager").Value;

        (int, string) Run(params string[] args)
        {
            var start = new ProcessStartInfo(program, args) { RedirectStandardOutput = true, Environment = { ["HOME"] = folder } };
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            return (process.ExitCode, output);
        }

        [Fact]
        public void HelpEndsTheAppOnceItsLocalDataSourceIsMade()
        {
            var (code, _) = Run("/?");

            Assert.Equal(255, code);    // ShowHelp's -1
            Assert.True(File.Exists(Path.Combine(folder, "config", "Remote Desktop Manager", "DataSources", "Connections.xml")));
        }

        [Fact]
        public void AnEntryOfTheDataSourceIsOpenedByItsID()
        {
            var (local, entry) = CommandLineTests.MakeEntry();

            var (code, output) = Run($"/DataSource:{local.ID}", $"/Session:{entry.ID}");

            Assert.Equal(0, code);
            Assert.Contains("Opening session intranet...", output);
        }
    }
}
