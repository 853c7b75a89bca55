namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A folder of the user's own (a favourite folder): a name under a folder path, holding entries by their IDs.
    /// </summary>
    public interface ICustomConnectionFolder
    {
        string Name { get; }

        string Group { get; }

        List<string> IDs { get; }
    }
}
