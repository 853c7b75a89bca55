namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The user's own folders of one kind, and the folder that holds an entry.
    /// </summary>
    public abstract class CustomFolderManager
    {
        public abstract ICustomConnectionFolder[] Folders { get; }

        public abstract ICustomConnectionFolder Find(Connection connection);
    }
}
