/*
 * Wraps each Hub endpoint in a method that builds a relative path and hands it to SendAsync.
 * SendAsync joins the path to BaseUrl, sends an optional JSON body and turns the reply text into
 * the requested type with Newtonsoft.Json. The synchronous getters go through Get, which blocks on
 * SendAsync, while the async methods pass SendAsync's task straight back. The injected HttpClient
 * is the only state shared between calls, and it is not disposed here. ApiException carries the
 * status and body of a failed call, and SwaggerResponse is what LoginAsync reports.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Daldevel.Hub.Clients
{
    /// <summary>
    /// Client of the Hub's REST API (JSON over HTTP), on the HttpClient it is handed (whose handler signs the requests in).
    /// A status other than 2xx throws an ApiException with the status and the response text.
    /// </summary>
    public class HubClient
    {
        private readonly HttpClient httpClient;

        /// <summary>
        /// The HttpClient belongs to the caller, who must keep it alive for as long as this client
        /// is used.
        /// </summary>
        public HubClient(string baseUrl, HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            this.httpClient = httpClient;
        }

        public string BaseUrl { get; }

        public Task<string> GetVersionAsync()
        {
            return SendAsync<string>(HttpMethod.Get, "api/version", null, CancellationToken.None);
        }

        public Task<AuthenticationResult> PreLoginAsync()
        {
            return SendAsync<AuthenticationResult>(HttpMethod.Get, "api/authentication/pre-login", null, CancellationToken.None);
        }

        /// <summary>
        /// The login posts an empty JSON object ("{}") and discards the reply. The 200 it returns
        /// is fixed rather than read from the response, because any non-2xx status has already
        /// thrown in SendAsync.
        /// </summary>
        public async Task<SwaggerResponse> LoginAsync()
        {
            await SendAsync<object>(HttpMethod.Post, "api/authentication/login", new object(), CancellationToken.None);
            return new SwaggerResponse(200);
        }

        public Vault GetVault(Guid vaultId)
        {
            return Get<Vault>($"api/v1/vaults/{vaultId}");
        }

        public ICollection<Vault> GetVaultsV3()
        {
            return Get<List<Vault>>("api/v3/vaults");
        }

        public User GetCurrentUser()
        {
            return Get<User>("api/v1/users/me");
        }

        public ICollection<Group> GetGroups()
        {
            return Get<List<Group>>("api/v1/groups");
        }

        public ICollection<Entry> GetEntries(Guid vaultId)
        {
            return Get<List<Entry>>($"api/v1/vaults/{vaultId}/entries");
        }

        public EntryKeys GetEntryPasswordKey(Guid vaultId, Guid entryId)
        {
            return Get<EntryKeys>($"api/v1/vaults/{vaultId}/entries/{entryId}/password-key");
        }

        public EntryKeys GetEntrySensitiveKey(Guid vaultId, Guid entryId)
        {
            return Get<EntryKeys>($"api/v1/vaults/{vaultId}/entries/{entryId}/sensitive-key");
        }

        public ICollection<CheckoutApprovalRequest> GetCheckoutAppprovalRequestsByEntry(Guid vaultId, Guid entryId)
        {
            return Get<List<CheckoutApprovalRequest>>($"api/v1/vaults/{vaultId}/entries/{entryId}/checkout-approval-requests");
        }

        /// <summary>
        /// The vault segment of the URL comes from task.VaultId, so the task must carry its vault
        /// before this call.
        /// </summary>
        public Task<PAMTask> PostPAMTaskAsync(PAMTask task, CancellationToken cancellationToken)
        {
            return SendAsync<PAMTask>(HttpMethod.Post, $"api/v1/vaults/{task.VaultId}/pam-tasks", task, cancellationToken);
        }

        public Task<PAMTask> GetTaskByIdAsync(Guid taskId, Guid vaultId, CancellationToken cancellationToken)
        {
            return SendAsync<PAMTask>(HttpMethod.Get, $"api/v1/vaults/{vaultId}/pam-tasks/{taskId}", null, cancellationToken);
        }

        /// <summary>
        /// Blocks the calling thread until the request ends and cannot be cancelled.
        /// GetAwaiter().GetResult() rethrows an ApiException or an HttpRequestException as itself,
        /// not wrapped in an AggregateException.
        /// </summary>
        private T Get<T>(string path)
        {
            return SendAsync<T>(HttpMethod.Get, path, null, CancellationToken.None).GetAwaiter().GetResult();
        }

        private async Task<T> SendAsync<T>(HttpMethod method, string path, object body, CancellationToken cancellationToken)
        {
            // TrimEnd followed by "/" keeps exactly one slash between base and path; for example,
            // base "x/" or base "x" with path "api/version" both give "x/api/version".
            using var request = new HttpRequestMessage(method, BaseUrl.TrimEnd('/') + "/" + path);
            // GET calls pass a null body, so their requests carry no content at all.
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            using var response = await httpClient.SendAsync(request, cancellationToken);
            // The body is read before the status check so that the failure text can be put into
            // the ApiException.
            var text = await response.Content.ReadAsStringAsync(cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new ApiException($"The HTTP status code of the response was not expected ({(int)response.StatusCode}).", (int)response.StatusCode, text);
            }

            return JsonConvert.DeserializeObject<T>(text);
        }
    }

    /// <summary>
    /// Response keeps the raw reply text, so callers can read the server's error details as well as
    /// the status code.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message, int statusCode, string response) : base(message)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }

        public string Response { get; }
    }

    public class SwaggerResponse
    {
        public SwaggerResponse(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
