namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The entries of the private vault that a search string found, by their IDs.
    /// </summary>
    public class PrivateSearchStringResult
    {
        public PrivateSearchStringResult(string searchString, List<string> connectionIDs)
        {
            SearchString = searchString;
            ConnectionIDs = connectionIDs;
        }

        public string SearchString { get; }

        public List<string> ConnectionIDs { get; }
    }
}
