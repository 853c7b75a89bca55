namespace Core.Objects
{
    /// <summary>
    /// The filter of an Active Directory search: the kind of computer, and a filter of the user's that is added to the
    /// search's own (or replaces it in the Other mode).
    /// </summary>
    public class ActiveDirectoryFilter
    {
        public ActiveDirectoryFilterMode FilterMode { get; set; }

        public ActiveDirectoryComputerType ComputerType { get; set; }

        public string OtherFilter { get; set; }
    }
}
