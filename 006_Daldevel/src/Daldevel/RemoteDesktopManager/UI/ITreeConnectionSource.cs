using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.UI
{
    /// <summary>
    /// The entry tree: the entries it shows and the nodes selected in it.
    /// </summary>
    public interface ITreeConnectionSource : IConnectionSource
    {
        Connection[] CurrentConnections { get; }

        IEnumerable<ITreeListNode> CurrentSelectedNodes { get; }
    }
}
