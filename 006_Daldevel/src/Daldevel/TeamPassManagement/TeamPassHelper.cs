using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Daldevel.TeamPassManagement
{
    /// <summary>
    /// Reads items from a TeamPass server through its API: authorizes with the user's login, password and the API key,
    /// then reads the item with the token that it answered.
    /// </summary>
    public static class TeamPassHelper
    {
        public static async Task<TeamPassItem[]> GetItemInformation(string host, string apiKey, string id, string username, string password)
        {
            using var client = new HttpClient { BaseAddress = new System.Uri(host.TrimEnd('/') + "/api/index.php/") };
            var authorization = await client.PostAsJsonAsync("authorize", new { login = username, password, apikey = apiKey });
            authorization.EnsureSuccessStatusCode();
            var token = (await authorization.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await client.GetFromJsonAsync<TeamPassItem[]>("item/get?id=" + System.Uri.EscapeDataString(id));
        }
    }
}
