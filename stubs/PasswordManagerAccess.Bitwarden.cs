// Stand-in for PasswordManagerAccess (the Bitwarden client; not served by NuGet): a plain client of a Bitwarden-like
// server. It logs in with an API key (client credentials) at {BaseUrl}/identity/connect/token and reads the vault
// from {BaseUrl}/api/sync and one item from {BaseUrl}/api/ciphers/{id}, in Bitwarden's JSON shape but with plain
// (not encrypted) values. Only the members that the app calls.
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PasswordManagerAccess.Bitwarden
{
    public class ClientInfoApi
    {
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        /// <summary>
        /// Password is never read in this stub. With a real Bitwarden server, logging in with an
        /// API key is not enough to read the vault, because the master password is what derives the
        /// key that decrypts it.
        /// </summary>
        public string Password { get; set; }
        public string DeviceId { get; set; }
    }

    public class Session
    {
        internal Session(string baseUrl, string token)
        {
            BaseUrl = baseUrl;
            Token = token;
        }

        internal string BaseUrl { get; }
        internal string Token { get; set; }
    }

    public class Account
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Url { get; set; }
        public string Note { get; set; }
        public string Totp { get; set; }
        public string Folder { get; set; }
        public string[] CollectionIds { get; set; }
    }

    public class SshKey
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string PrivateKey { get; set; }
    }

    public class Collection
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string OrganizationId { get; set; }
    }

    public class Organization
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class NoItem
    {
    }

    // One item of the vault: a login, an SSH key, or none found.
    public class Item
    {
        private readonly object value;

        internal Item(object value)
        {
            this.value = value;
        }

        public void Switch(Action<Account> account, Action<SshKey> sshKey, Action<NoItem> noItem)
        {
            switch (value)
            {
                case Account a: account?.Invoke(a); break;
                case SshKey k: sshKey?.Invoke(k); break;
                default: noItem?.Invoke((NoItem)value); break;
            }
        }
    }

    public class Vault
    {
        public Account[] Accounts { get; internal set; }
        public SshKey[] SshKeys { get; internal set; }
        public Collection[] Collections { get; internal set; }
        public Organization[] Organizations { get; internal set; }
        public Dictionary<string, Collection> CollectionsById => Collections.ToDictionary(c => c.Id);
        public Dictionary<string, Organization> OrganizationsById => Organizations.ToDictionary(o => o.Id);
    }

    public static class Client
    {
        private static readonly HttpClient http = new HttpClient();

        public static string GenerateRandomDeviceId() => Guid.NewGuid().ToString();

        public static async Task<Session> LogIn(ClientInfoApi info)
        {
            var response = await http.PostAsync(info.BaseUrl.TrimEnd('/') + "/identity/connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials",
                ["scope"] = "api",
                ["client_id"] = info.ClientId,
                ["client_secret"] = info.ClientSecret,
                ["deviceIdentifier"] = info.DeviceId,
            }));
            if (response.StatusCode is HttpStatusCode.BadRequest or HttpStatusCode.Unauthorized)
                throw new Common.BadCredentialsException("Bitwarden: the API key is not valid");
            response.EnsureSuccessStatusCode();
            var token = JsonNode.Parse(await response.Content.ReadAsStringAsync())?["access_token"]?.GetValue<string>();
            return new Session(info.BaseUrl.TrimEnd('/'), token);
        }

        public static Task LogOut(Session session)
        {
            session.Token = null;
            return Task.CompletedTask;
        }

        public static async Task<Vault> Open(ClientInfoApi info)
        {
            var session = await LogIn(info);
            try
            {
                var sync = await Get(session, "/api/sync");
                var folders = sync["folders"]?.AsArray().ToDictionary(f => (string)f["id"], f => (string)f["name"]) ?? new Dictionary<string, string>();
                var ciphers = sync["ciphers"]?.AsArray() ?? new JsonArray();
                return new Vault
                {
                    Accounts = ciphers.Where(c => (int)c["type"] == 1).Select(c => ToAccount(c, folders)).ToArray(),
                    SshKeys = ciphers.Where(c => (int)c["type"] == 5).Select(ToSshKey).ToArray(),
                    Collections = (sync["collections"]?.AsArray() ?? new JsonArray()).Select(c => new Collection { Id = (string)c["id"], Name = (string)c["name"], OrganizationId = (string)c["organizationId"] }).ToArray(),
                    Organizations = (sync["profile"]?["organizations"]?.AsArray() ?? new JsonArray()).Select(o => new Organization { Id = (string)o["id"], Name = (string)o["name"] }).ToArray(),
                };
            }
            finally
            {
                await LogOut(session);
            }
        }

        public static async Task<Item> GetItem(string id, Session session)
        {
            var cipher = await Get(session, "/api/ciphers/" + Uri.EscapeDataString(id));
            return new Item(cipher == null ? new NoItem() : (int)cipher["type"] == 5 ? ToSshKey(cipher) : ToAccount(cipher, new Dictionary<string, string>()));
        }

        private static async Task<JsonNode> Get(Session session, string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, session.BaseUrl + path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", session.Token);
            var response = await http.SendAsync(request);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;
            response.EnsureSuccessStatusCode();
            return JsonNode.Parse(await response.Content.ReadAsStringAsync());
        }

        private static Account ToAccount(JsonNode cipher, Dictionary<string, string> folders)
        {
            var login = cipher["login"];
            var folderId = (string)cipher["folderId"];
            return new Account
            {
                Id = (string)cipher["id"],
                Name = (string)cipher["name"],
                Note = (string)cipher["notes"],
                Username = (string)login?["username"],
                Password = (string)login?["password"],
                Totp = (string)login?["totp"],
                Url = (string)login?["uris"]?[0]?["uri"],
                Folder = folderId != null && folders.TryGetValue(folderId, out var folder) ? folder : string.Empty,
                CollectionIds = cipher["collectionIds"]?.AsArray().Select(i => (string)i).ToArray() ?? [],
            };
        }

        private static SshKey ToSshKey(JsonNode cipher)
        {
            return new SshKey { Id = (string)cipher["id"], Name = (string)cipher["name"], PrivateKey = (string)cipher["sshKey"]?["privateKey"] };
        }
    }
}
