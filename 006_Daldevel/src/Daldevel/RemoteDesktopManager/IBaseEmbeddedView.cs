namespace Daldevel.RemoteDesktopManager;

/// <summary>
/// A session shown inside the app's window.
/// </summary>
public interface IBaseEmbeddedView
{
}
