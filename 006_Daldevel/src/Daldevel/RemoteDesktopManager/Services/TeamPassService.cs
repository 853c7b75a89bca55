/*
 * Fetches one item's login and password through TeamPassHelper and returns them as a one-row,
 * two-column string array.
 */
using Daldevel.TeamPassManagement;
using System.Threading.Tasks;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class TeamPassService : ITeamPassService
    {

        public string ServiceName => "TeamPassService";

        public string[,] GetItem(string host, string apikey, string id, string username, string password)
        {
            // Task.Run moves the helper call off the calling thread, and .Result then blocks until
            // it finishes. A fault in the helper therefore comes back wrapped in an
            // AggregateException.
            var items = Task.Run(() => TeamPassHelper.GetItemInformation(host, apikey, id, username, password)).Result;

            // Only the first returned item is used, and an empty result makes items[0] throw.
            return new string[,] { { items[0].Login, items[0].Password } };
        }
    }
}
