namespace Core.Objects
{
    /// <summary>
    /// How an Active Directory search is filtered: by the options of the filter, or by the filter text the user wrote.
    /// </summary>
    public enum ActiveDirectoryFilterMode
    {
        Default,
        Other
    }
}
