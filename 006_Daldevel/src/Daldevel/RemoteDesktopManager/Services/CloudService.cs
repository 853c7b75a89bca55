/*
 * Gives the cloud service a fixed name, returned by its ServiceName property.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class CloudService : ICloudService
    {
        public string ServiceName => "CloudService";
    }
}
