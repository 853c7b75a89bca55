namespace Daldevel.RemoteDesktopManager.UI
{
    /// <summary>
    /// A view that shows entries (the tree, a list) and from which entries are moved.
    /// </summary>
    public interface IConnectionSource
    {
    }
}
