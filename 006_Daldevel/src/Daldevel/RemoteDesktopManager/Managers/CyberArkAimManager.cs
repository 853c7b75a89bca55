using System;
using System.Net.Http;
using System.Net.Http.Json;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Asks the CyberArk Central Credential Provider (its AIM web service) for an account's password, as the
    /// application named by its ID, signed in with the keychain's client certificate when the parameters name one.
    /// </summary>
    public static class CyberArkAimManager
    {
        /// <summary>
        /// The account's credentials; null, once the provider's error is logged and shown, when it refuses.
        /// </summary>
        public static CyberArkAimPassword GetPassword(ConnectionEngine engine, CyberArkAimParameter parameters)
        {
            using var handler = new HttpClientHandler();
            var certificate = KeychainManager.FindCertificate(parameters.CertificateThumbprint);
            // With no certificate found, the request goes without a client certificate.
            if (certificate?.X509Certificate2 != null)
            {
                handler.ClientCertificates.Add(certificate.X509Certificate2);
            }

            using var client = new HttpClient(handler);
            // Each value is escaped; a null one is still sent, as an empty parameter.
            var query = $"AppID={Uri.EscapeDataString(parameters.AppID ?? string.Empty)}&Safe={Uri.EscapeDataString(parameters.Safe ?? string.Empty)}&Folder={Uri.EscapeDataString(parameters.Folder ?? string.Empty)}&Object={Uri.EscapeDataString(parameters.Object ?? string.Empty)}";
            try
            {
                // .Result blocks and wraps failures in an AggregateException, which is why the
                // catch below looks at InnerException.
                var response = client.GetAsync($"{parameters.Host.TrimEnd('/')}/AIMWebService/api/Accounts?{query}").Result;
                // The body is read before the status is checked, because a refusal also carries
                // ErrorCode and ErrorMsg.
                var answer = response.Content.ReadFromJsonAsync<AimAnswer>().Result;
                if (response.IsSuccessStatusCode)
                {
                    return new CyberArkAimPassword { Password = answer.Content, UserName = answer.UserName, Address = answer.Address };
                }

                // The answer may be null, which gives the message ": ".
                Fail($"{answer?.ErrorCode}: {answer?.ErrorMsg}");
            }
            catch (AggregateException ex) when (ex.InnerException is HttpRequestException || ex.InnerException is System.Text.Json.JsonException || ex.InnerException is OperationCanceledException)
            {
                Fail(ex.InnerException.Message);
            }

            return null;
        }

        private static void Fail(string message)
        {
            LogManager.LogError($"{nameof(CyberArkAimManager)}: {message}");
            Kernel.UIService.ShowErrorMessage("CyberArk AIM: " + message);
        }

        private class AimAnswer
        {
            public string Address { get; set; }

            public string Content { get; set; }

            public string ErrorCode { get; set; }

            public string ErrorMsg { get; set; }

            public string UserName { get; set; }
        }
    }
}
