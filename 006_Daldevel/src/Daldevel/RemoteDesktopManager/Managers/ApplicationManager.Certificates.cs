using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// A certificate that the user refused is refused again without asking for this long, so that the retries of one
        /// operation do not ask again.
        /// </summary>
        private static readonly TimeSpan AbortedCertificatesMemory = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Asks the user whether to trust a server's certificate for the host: trusted for the run (OK) or always (Yes, kept
        /// in the sensitive options); refused (No), or refused and the application closed (Abort). True when trusted.
        /// </summary>
        public static bool ShowCertificatePrompt(ConnectionEngine engine, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors? sslPolicyErrors, string hostname)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            hostname = hostname?.ToLowerInvariant() ?? string.Empty;
            LogCertificateValidation(certificate, chain, sslPolicyErrors);

            DialogResult result = DialogResult.Cancel;
            ThreadManager.Invoke(() => result = UIService.ShowCertificatePrompt(engine, certificate, sslPolicyErrors));

            lock (certificateLock)
            {
                switch (result)
                {
                    case DialogResult.OK:
                        knownCertificatesMemory[hostname] = certificate.Thumbprint;
                        return true;

                    case DialogResult.Yes:
                        OptionManager.OptionSensitive.ApplicationKnownCertificatesWithHostname[hostname] = certificate.Thumbprint;
                        OptionManager.SaveOptionsSensitive();
                        return true;

                    case DialogResult.Abort:
                    case DialogResult.No:
                        abortedCertificatesTimestamp = DateTime.Now;
                        abortedCertificates[hostname] = certificate.Thumbprint;
                        break;
                }
            }

            if (result == DialogResult.Abort)
            {
                DoExit();
            }

            return false;
        }

        /// <summary>
        /// Checks a server's certificate (the application's callback for every TLS connection): one without errors, or one
        /// that the user trusted for the host, passes; one just refused fails; any other fails and, when asked, waits to be
        /// shown to the user at the next heartbeat (the operation is retried once it is trusted).
        /// </summary>
        public static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors? errors = null, string hostname = null, bool prompt = true)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            if (certificate == null)
            {
                return false;
            }

            X509Certificate2 certificate2 = certificate as X509Certificate2 ?? new X509Certificate2(certificate);
            hostname = (hostname ?? GetHostname(sender) ?? certificate2.GetNameInfo(X509NameType.DnsName, false))?.ToLowerInvariant() ?? string.Empty;

            if (IsCertificateTrusted(hostname, certificate2.Thumbprint))
            {
                return true;
            }

            lock (certificateLock)
            {
                if (DateTime.Now - abortedCertificatesTimestamp > AbortedCertificatesMemory)
                {
                    abortedCertificates.Clear();
                }

                if (abortedCertificates.TryGetValue(hostname, out string aborted) && aborted == certificate2.Thumbprint)
                {
                    return false;
                }

                if (prompt)
                {
                    // The connection disposes of its certificate and chain once checked: the prompt keeps a copy, and a new
                    // chain for the diagnosis.
                    pendingCertificatePrompts[certificate2.Thumbprint] = Tuple.Create(new X509Certificate2(certificate2), new X509Chain(), hostname);
                    UIService.WillPromptForCertificate = true;
                }
            }

            return false;
        }

        private static string GetHostname(object sender)
        {
            switch (sender)
            {
                case HttpRequestMessage request:
                    return request.RequestUri?.Host;
                case WebRequest request:
                    return request.RequestUri.Host;
                case string host:
                    return host;
                default:
                    return null;
            }
        }
    }
}
