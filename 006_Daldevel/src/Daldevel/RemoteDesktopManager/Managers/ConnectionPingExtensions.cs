using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// How an entry's host is checked: its host and port as its kind reads them, by the method of the options.
    /// </summary>
    public static class ConnectionPingExtensions
    {
        public static IsOnlineParameter ToIsOnlineParameter(this Connection connection, ConnectionEngine engine)
        {
            return new IsOnlineParameter
            {
                Host = ConnectionTypeManager.GetHost(engine, connection),
                Port = ConnectionTypeManager.GetHostPort(engine, connection),
                Method = OptionManager.Options.PingConnectionMethod
            };
        }
    }
}
