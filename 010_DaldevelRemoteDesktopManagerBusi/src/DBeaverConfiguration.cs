/*
 * Holds a DBeaver session's settings as plain properties: the target (host name, server, port,
 * database, URL, driver), the sign-in, the connection's name, folder and custom properties, and
 * start-up switches such as the splash screen, cache cleaning and closing open tabs. The generic
 * base is given this type.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a DBeaver session: the connection it opens and how the program starts.
    /// </summary>
    public class DBeaverConfiguration : BaseAddOnConfiguration<DBeaverConfiguration>
    {
        public bool BringToFront { get; set; }

        public bool CleanCaches { get; set; }

        public bool CloseAllOpenTabs { get; set; }

        public bool ConnectToDatabase { get; set; }

        public string CustomProperties { get; set; }

        public string DatabaseName { get; set; }

        public string Driver { get; set; }

        public string Folder { get; set; }

        public string HostName { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public int Port { get; set; }

        public string Server { get; set; }

        public bool ShowSplashScreen { get; set; }

        public string URL { get; set; }

        public string Username { get; set; }
    }
}
