/*
 * Wraps ConnectionStatusUIManager.ProcessStatus as a named service, passing the engine, connection
 * and automatic check-out flag through unchanged and returning the manager's result.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionStatusUIService : IConnectionStatusUIService
    {
        public string ServiceName => "ConnectionStatusUIService";

        public bool ProcessStatus(ConnectionEngine engine, Connection connection, bool automaticCheckOutPossible = true)
        {
            return ConnectionStatusUIManager.ProcessStatus(engine, connection, automaticCheckOutPossible);
        }
    }
}
