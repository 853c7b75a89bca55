namespace RemoteDesktopManager
{
    /// <summary>
    /// The file filters of the open and save panels.
    /// </summary>
    public static class FilterConsts
    {
        public const string CFG_RDM_FILTER = "cfg;rdm";
    }
}
