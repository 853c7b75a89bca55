using System.Web;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The app's links, `rdm://open?DataSource=<id>&amp;Session=<id>[;<id>...]`: the entries that the app opens once its
    /// data source is open.
    /// </summary>
    public static class ProtocolHandlerManager
    {
        /// <summary>
        /// Null: the app keeps running to open the link's entries; -1 when the link names none (or is not one).
        /// </summary>
        public static int? Process(string link)
        {
            var query = HttpUtility.ParseQueryString(Uri.TryCreate(link, UriKind.Absolute, out var uri) ? uri.Query : string.Empty);
            var ids = (query["Session"] ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);

            if (!Guid.TryParse(query["DataSource"], out Guid dataSourceID) || ids.Length == 0 || !ids.All(id => Guid.TryParse(id, out _)))
            {
                Console.WriteLine($"ERROR: Invalid link {link}");
                return -1;
            }

            AutoOpenManager.DataSourceID = dataSourceID;
            AutoOpenManager.ConnectionIDs = ids.Select(Guid.Parse).ToArray();
            AutoOpenManager.Action = ProtocolHandlerAction.Embedded;
            return null;
        }
    }
}
