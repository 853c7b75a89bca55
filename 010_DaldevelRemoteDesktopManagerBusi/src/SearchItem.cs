namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One criterion of an advanced search: a value of the entry (its property path, such as Host or
    /// MetaInformation.Keywords) compared with a text, ignoring case.
    /// </summary>
    public class SearchItem
    {
        public string Field { get; set; }

        public SearchItemOperator Operator { get; set; }

        public string Value { get; set; }
    }
}
