/*
 * Implements IAdvancedSearchService by forwarding search, saved-search editing and import to the
 * static AdvancedSearchManager. The service keeps no state of its own, so each call depends only
 * on the engine and parameter objects passed in.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class AdvancedSearchService : IAdvancedSearchService
    {
        public string ServiceName => "AdvancedSearchService";

        public void CreateSearchParameters(SearchItemParameters searchItemParameters, string name, string description)
        {
        }

        public SearchItemParameters EditSavedSearch(SearchItemParameters searchItemParameters, SearchItemParameters newSearchItemParameters, string name, string description)
        {
            return AdvancedSearchManager.EditSavedSearch(searchItemParameters, newSearchItemParameters);
        }

        public void ExportSearchParameters(string path, SearchItemParameters[] searchItemParameters)
        {
        }

        public void ImportSearchParameters(ConnectionEngine engine, string path)
        {
            AdvancedSearchManager.ImportSearchParameters(engine, path);
        }

        public bool IsSearchParametersExists(string name)
        {
            return false;
        }

        /// <summary>
        /// The matching connections come back from the manager as an array, for the given engine
        /// and criteria.
        /// </summary>
        public Connection[] Search(ConnectionEngine engine, SearchItemParameters parameters)
        {
            return AdvancedSearchManager.Search(engine, parameters);
        }
    }
}
