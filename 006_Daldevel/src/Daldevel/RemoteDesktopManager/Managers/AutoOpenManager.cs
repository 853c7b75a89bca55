using System.Security;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries that the app opens by itself once started (from the command line, a link, a file); with Close, the
    /// entries whose open sessions it closes.
    /// </summary>
    public static class AutoOpenManager
    {
        public static bool CloseOnDisconnnect { get; set; }

        public static ProtocolHandlerAction Action { get; set; }

        public static bool Close { get; set; }

        /// <summary>
        /// An entry read from a file (.rdm, .rdp) to open, with the entries linked to it.
        /// </summary>
        public static Connection Connection { get; set; }

        public static Guid[] ConnectionIDs { get; set; }

        public static string DashboardTab { get; set; }

        public static Guid? DataSourceID { get; set; }

        public static string Department { get; set; }

        public static string Domain { get; set; }

        /// <summary>
        /// The text that filters the entry list.
        /// </summary>
        public static string Filter { get; set; }

        public static string HostName { get; set; }

        public static Connection[] LinkedConnections { get; set; }

        public static OpenConnectionMode OpenConnectionMode { get; set; }

        /// <summary>
        /// What the opening asks for (a ticket number, a comment), by name.
        /// </summary>
        public static Dictionary<string, string> OpeningAttributes { get; set; }

        public static SecureString Password { get; set; }

        public static string PortText { get; set; }

        public static string TabTitle { get; set; }

        public static string TemplateID { get; set; }

        public static string UserName { get; set; }

        /// <summary>
        /// Acts once, when the app has started, on what the command line or a link handed on, through the opening path
        /// (ConnectionManager.OpenConnection): with Close, the open sessions of ConnectionIDs are closed; else the entry read
        /// from a file, the template with the host given (as quick connect does), or the entries of ConnectionIDs in the
        /// data source DataSourceID are opened.
        /// </summary>
        public static void Open()
        {
            var engine = EngineCurrencyManager.JumpEngine;

            if (Close)
            {
                foreach (var connection in ConnectionManager.OpenedConnections.Select(r => r.Connection).Where(c => ConnectionIDs.Contains(c.ID)).DistinctBy(c => c.ID))
                    ConnectionManager.CloseConnection(engine, connection);
            }
            else if (Connection != null)
            {
                ConnectionManager.OpenConnection(engine, Connection, OpenConnectionMode);
            }
            else if (!string.IsNullOrEmpty(TemplateID))
            {
                QuickConnectManager.QuickConnect(engine, new QuickConnectParameter { QuickConnectType = TemplateID, HostName = HostName, PortString = PortText, UserName = UserName, Domain = Domain, Password = Password, TabTitle = TabTitle });
            }
            else if (DataSourceID.HasValue && ConnectionIDs != null)
            {
                Kernel.ActionService.SelectDataSource(DataSourceID.Value);
                engine = EngineCurrencyManager.DataSourceEngine;

                if (engine?.DataSource.ID == DataSourceID)
                {
                    if (engine.Connections.Count == 0)
                        ConnectionManager.LoadConnections(ref engine);

                    foreach (var connection in ConnectionIDs.Select(engine.FindConnection).Where(c => c != null))
                        ConnectionManager.OpenConnection(engine, connection, OpenConnectionMode);
                }
            }

            Close = false;
            Connection = null;
            ConnectionIDs = null;
            TemplateID = null;
        }
    }
}
