namespace Daldevel.RemoteDesktopManager.UI
{
    /// <summary>
    /// A node of the entry tree: what it shows (an entry, or a folder's path) and the node above it.
    /// </summary>
    public interface ITreeListNode
    {
        object Tag { get; }

        ITreeListNode ParentNode { get; }
    }
}
