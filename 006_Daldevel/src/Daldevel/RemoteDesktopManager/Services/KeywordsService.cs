/*
 * Serves keyword lookups from TagManager.GetTags: one overload returns an array built from the
 * current keyword string alone, the other also takes connections and returns a sortable binding
 * list.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class KeywordsService : IKeywordsService
    {
        public string ServiceName => "KeywordsService";

        public Keyword[] GetKeywords(string currentKeywords)
        {
            return Managers.TagManager.GetTags(currentKeywords);
        }

        public SortableBindingList<Keyword> GetKeywords(string currentKeywords, Connection[] connections)
        {

            return Managers.TagManager.GetTags(currentKeywords, connections);
        }
    }
}
