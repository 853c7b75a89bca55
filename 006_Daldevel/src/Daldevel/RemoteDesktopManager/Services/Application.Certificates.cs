using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public static partial class Application
    {
        /// <summary>
        /// Asks the user whether to trust the certificate; the application manager keeps the answer.
        /// </summary>
        public static bool ShowCertificatePrompt(ConnectionEngine engine, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors? sslPolicyErrors, string hostname)
        {
            return ApplicationManager.ShowCertificatePrompt(engine, certificate, chain, sslPolicyErrors, hostname);
        }
    }
}
