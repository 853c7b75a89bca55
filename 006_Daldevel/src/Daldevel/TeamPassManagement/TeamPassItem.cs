using System.Text.Json.Serialization;

namespace Daldevel.TeamPassManagement
{
    /// <summary>
    /// An item of TeamPass as its API gives it.
    /// </summary>
    public class TeamPassItem
    {
        [JsonPropertyName("login")]
        public string Login { get; set; }

        [JsonPropertyName("pwd")]
        public string Password { get; set; }
    }
}
