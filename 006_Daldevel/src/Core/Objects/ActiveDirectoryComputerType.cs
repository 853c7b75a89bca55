namespace Core.Objects
{
    /// <summary>
    /// Which computers an Active Directory search takes: all, or the servers only.
    /// </summary>
    public enum ActiveDirectoryComputerType
    {
        All,
        Server
    }
}
