/*
 * Finds entries by a saved search's criteria, edits saved searches and imports others from a file.
 * Each criterion names a dotted property path on an entry, and its value is compared as
 * case-insensitive text. MatchAny chooses whether one criterion or all of them must hold. Edits
 * and imports write the options back once they are done.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Finds entries by the criteria of an advanced search; the saved searches are kept in the options.
    /// </summary>
    public static class AdvancedSearchManager
    {
        public static Connection[] Search(ConnectionEngine engine, SearchItemParameters parameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            // With no criteria there is nothing to match, so no entries are returned, not all of
            // them.
            if (engine == null || parameters == null || parameters.Items.Count == 0)
            {
                return Array.Empty<Connection>();
            }

            // With MatchAny, an entry with Name "web01" passes criteria Name StartsWith "web" and
            // Host Equals "x" even though only the first holds. Without MatchAny it fails.
            return engine.Connections.Where(c => parameters.MatchAny ? parameters.Items.Any(i => Matches(c, i)) : parameters.Items.All(i => Matches(c, i))).ToArray();
        }

        /// <summary>
        /// Gives a saved search the criteria of the new one; it keeps its name.
        /// </summary>
        public static SearchItemParameters EditSavedSearch(SearchItemParameters searchItemParameters, SearchItemParameters newSearchItemParameters)
        {
            searchItemParameters.Items = newSearchItemParameters.Items;
            searchItemParameters.MatchAny = newSearchItemParameters.MatchAny;
            // The saved search object stays in the options list, so saving the options persists
            // the changed criteria.
            OptionManager.SaveOptions(false);
            return searchItemParameters;
        }

        /// <summary>
        /// Adds the searches of an exported file to the saved ones, in place of those of the same name.
        /// </summary>
        public static void ImportSearchParameters(ConnectionEngine engine, string path)
        {
            var saved = OptionManager.Options.SavedSearchItemParameters;
            foreach (var parameters in (SearchItemParameters[])SerializationManager.LoadObjectFromFile(path, typeof(SearchItemParameters[])))
            {
                // Names are compared ignoring case, so "Servers" replaces "servers". If the file
                // holds two searches with one name, the later one wins.
                saved.RemoveAll(s => string.Equals(s.Name, parameters.Name, StringComparison.CurrentCultureIgnoreCase));
                saved.Add(parameters);
            }

            // The options are saved once, after every imported search has been merged.
            OptionManager.SaveOptions(false);
        }

        private static bool Matches(Connection connection, SearchItem item)
        {
            object value = connection;
            // "VPN.Application" first reads the entry's VPN property, then that object's
            // Application property.
            foreach (var name in (item.Field ?? string.Empty).Split('.'))
            {
                // A null value or a property that does not exist makes the value null, and later
                // steps stay null.
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            }

            // A missing or null value is compared as empty text.
            string text = value?.ToString() ?? string.Empty;
            string searched = item.Value ?? string.Empty;
            // Contains is the fallback for any other operator. DoesNotContain is always false for
            // an empty search value, because every text contains "".
            return item.Operator switch
            {
                SearchItemOperator.Equals => string.Equals(text, searched, StringComparison.CurrentCultureIgnoreCase),
                SearchItemOperator.StartsWith => text.StartsWith(searched, StringComparison.CurrentCultureIgnoreCase),
                SearchItemOperator.EndsWith => text.EndsWith(searched, StringComparison.CurrentCultureIgnoreCase),
                SearchItemOperator.DoesNotContain => !text.Contains(searched, StringComparison.CurrentCultureIgnoreCase),
                _ => text.Contains(searched, StringComparison.CurrentCultureIgnoreCase)
            };
        }
    }
}
