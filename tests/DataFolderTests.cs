namespace Daldevel.Tests
{
    // A test class whose tests each run in their own data folder (the app's folders follow XDG_CONFIG_HOME/XDG_DATA_HOME).
    public abstract class DataFolderTests : IDisposable
    {
        protected readonly string folder = Directory.CreateTempSubdirectory("rdm-").FullName;

        protected DataFolderTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
        }

        public void Dispose() => Directory.Delete(folder, true);
    }
}
