/*
 * Gives the certificate service a fixed name, returned by its ServiceName property.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class CertificateService : ICertificateService
    {
        public string ServiceName => "CertificateService";
    }
}
