/*
 * Gives the connection definition service a fixed name, returned by its ServiceName property.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionDefinitionService : IConnectionDefinitionService
    {
        public string ServiceName => "ConnectionDefinitionService";
    }
}
