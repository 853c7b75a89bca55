/*
 * A service whose only member is ServiceName, returning its fixed name.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class OpenedConnectionService : IOpenedConnectionService
    {
        public string ServiceName => "OpenedConnectionService";
    }
}
