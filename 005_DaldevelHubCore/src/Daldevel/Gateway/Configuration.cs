using System.Net.Security;

namespace Daldevel.Gateway.Client.Client
{
    /// <summary>
    /// How to reach a gateway's API: its address, the bearer token, and how its TLS certificate is checked.
    /// </summary>
    public class Configuration
    {
        public string BasePath { get; set; }

        public string AccessToken { get; set; }

        public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; set; }
    }
}
