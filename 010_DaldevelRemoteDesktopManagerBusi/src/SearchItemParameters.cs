namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An advanced search: its criteria, all of which an entry meets (or any one, when asked), with a name to save it under.
    /// </summary>
    public class SearchItemParameters
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool MatchAny { get; set; }

        public List<SearchItem> Items { get; set; } = new List<SearchItem>();
    }
}
