using Daldevel.RemoteDesktopManager.UI;

namespace Daldevel.RemoteDesktopManager.Forms
{
    /// <summary>
    /// The main window: the entry trees of the vault in use, the private vault and the global vault.
    /// </summary>
    public interface IFrmMain
    {
        ITreeConnectionSource CurrentAllConnectionTree { get; }

        ITreeConnectionSource PersonalConnectionSource { get; }

        ITreeConnectionSource GlobalConnectionSource { get; }
    }
}
