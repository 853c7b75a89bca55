namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a pgAdmin III session: the server and what the program shows of it.
    /// </summary>
    public class PgAdmin3Configuration : BaseAddOnConfiguration<PgAdmin3Configuration>
    {
        /// <summary>
        /// The main window, the SQL editor or the connection's properties.
        /// </summary>
        public enum PgAdmin3Mode
        {
            ShowMainWindow,

            OpenSqlEditor,

            OpenConnectionProperties
        }

        public PgAdmin3Mode Mode { get; set; }

        public string DatabaseName { get; set; }

        public string Description { get; set; }

        public string HostName { get; set; }

        public int Port { get; set; }

        public string SqlScript { get; set; }

        public string UserName { get; set; }
    }
}
