// Stands in for the client of the Daldevel Server (the maker's entry server, a server): the calls it gets are recorded.
namespace Daldevel.Server.Client
{
    public class ServerClient
    {
        public List<(string Group, string NewGroup, Guid ID)> MovedConnections { get; } = new();

        public void MoveConnection(string group, string newGroup, Guid id)
        {
            MovedConnections.Add((group, newGroup, id));
        }
    

        /// <summary>
        /// The access tokens that the server grants for its gateways (set by the run), by gateway ID.
        /// </summary>
        public Dictionary<Guid, string> GatewayAccessTokens { get; } = new();

        public ServerResult<string> GetGatewayAccessToken(Guid gatewayID, ConnectionInfoEntity connectionInfo)
        {
            return new ServerResult<string> { Data = GatewayAccessTokens.GetValueOrDefault(gatewayID) };
        }
    }

    /// <summary>
    /// The server's answer: its data.
    /// </summary>
    public class ServerResult<T>
    {
        public T Data { get; set; }
    }

    /// <summary>
    /// An entry as the server knows it.
    /// </summary>
    public class ConnectionInfoEntity
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string Host { get; set; }

        public string SecurityProvider { get; set; }
    }
}
