using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A line of the activity log for an entry whose session was closed.
    /// </summary>
    public class LogConnectionClosedInfo(ConnectionEngine engine, string sessionID, Connection connection, string message, bool silent)
    {
        public Connection Connection => connection;

        public string SessionID => sessionID;

        public string Message => message;
    }
}
