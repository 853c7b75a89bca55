namespace Daldevel.Tests
{
    // The app keeps its state in static managers: the tests that use it run one after the other (each such class is in
    // the "App state" collection), each in its own data folder.
    public abstract class DataFolderTests : IDisposable
    {
        protected readonly string folder = Directory.CreateTempSubdirectory("rdm-tests-").FullName;

        // The tests run as the app: its bundle is the app program's folder, where its build placed the RDP helper.
        static DataFolderTests() => Foundation.NSBundle.MainBundle.BundlePath = Path.GetDirectoryName(AppStartTests.program);

        protected DataFolderTests()
        {
            // Both XDG folders lie inside this test's temporary folder, so the app's options, data
            // and logs start empty and Dispose removes them with it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
            Console.SetIn(TextReader.Null);     // nobody answers the app's password prompt unless the test does
        }

        public void Dispose() => Directory.Delete(folder, true);
    }
}
