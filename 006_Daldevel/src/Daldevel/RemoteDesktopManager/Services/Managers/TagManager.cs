/*
 * Reads and lists the keywords of entries from a text in which spaces separate keywords and double
 * quotes group words that contain spaces. SplitTags does the parsing: one GetTags turns the
 * current text into checked keywords, and the other merges the keywords of every entry with the
 * current ones.
 */
using System.Text;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    /// <summary>
    /// The keywords of entries: written separated by spaces, a keyword with spaces between double quotes.
    /// </summary>
    public static class TagManager
    {
        public static Keyword[] GetTags(string currentKeywords)
        {
            return SplitTags(currentKeywords).Select(t => new Keyword(t, true)).ToArray();
        }

        /// <summary>
        /// Every keyword of the entries and of the current ones, in order, those of the current ones checked.
        /// </summary>
        public static SortableBindingList<Keyword> GetTags(string currentKeywords, Connection[] connections)
        {
            var current = SplitTags(currentKeywords);
            // The entries' keywords come before the current ones, so when two differ only in case,
            // Distinct keeps the entry's spelling. A null array or a missing MetaInformation gives
            // no keywords.
            var all = (connections ?? Array.Empty<Connection>()).SelectMany(c => SplitTags(c.MetaInformation?.Keywords)).Concat(current);

            var list = new SortableBindingList<Keyword>();
            list.AddRange(all.Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(t => t, StringComparer.CurrentCultureIgnoreCase)
                .Select(t => new Keyword(t, current.Contains(t, StringComparer.OrdinalIgnoreCase))));
            return list;
        }

        private static List<string> SplitTags(string keywords)
        {
            var tags = new List<string>();
            var tag = new StringBuilder();
            bool quoted = false;
            // The appended space flushes the last keyword. Example: a "b c" A gives a and b c,
            // because the quotes are dropped and A is skipped as a case-insensitive duplicate.
            foreach (char c in (keywords ?? string.Empty) + " ")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (tag.Length > 0 && !tags.Contains(tag.ToString(), StringComparer.OrdinalIgnoreCase))
                    {
                        tags.Add(tag.ToString());
                    }

                    tag.Clear();
                }
                else
                {
                    tag.Append(c);
                }
            }

            return tags;
        }
    }
}
