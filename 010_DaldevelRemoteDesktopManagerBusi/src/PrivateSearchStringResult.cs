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

        /// <summary>
        /// The ID of the entry found (the first, when several were), else none.
        /// </summary>
        public string GetConnectionID(bool withRepository = false, bool withDataSource = false, bool forShortcut = false)
        {
            return ConnectionIDs.FirstOrDefault();
        }
    }
}
