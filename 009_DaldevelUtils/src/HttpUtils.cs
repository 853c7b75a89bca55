using System.Net.Http;
using System.Net.Security;

namespace Daldevel.Utils
{
    /// <summary>
    /// Makes the app's HTTP clients; those on the default handler check server certificates with the app's callback.
    /// </summary>
    public static class HttpUtils
    {
        public static RemoteCertificateValidationCallback ServerCertificateCustomValidationCallback { get; set; }

        public static HttpClient CreateHttpClient(HttpMessageHandler handler = null)
        {
            var callback = ServerCertificateCustomValidationCallback;
            return new HttpClient(handler ?? new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = callback == null ? null : (request, certificate, chain, errors) => callback(request, certificate, chain, errors)
            });
        }
    }
}
