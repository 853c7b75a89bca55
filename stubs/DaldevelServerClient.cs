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
    }
}
