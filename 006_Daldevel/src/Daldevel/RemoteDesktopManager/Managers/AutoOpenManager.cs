using System.Security;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries that the app opens by itself (from the command line); with /Close the app quits when they are done.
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
    }
}
