namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a DbVisualizer session: the connection, its script and the program's preferences.
    /// </summary>
    public class DbVisualizerConfiguration : BaseAddOnConfiguration<DbVisualizerConfiguration>
    {
        public string ConnectionName { get; set; }

        public string CustomWindowsTitle { get; set; }

        public string DbEncoding { get; set; }

        public string Password { get; set; }

        public string Prefsdir { get; set; }

        public string SQLScriptFile { get; set; }

        public string UserName { get; set; }
    }
}
