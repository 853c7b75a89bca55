namespace Daldevel.RemoteDesktopManager;

/// <summary>
/// Watches an open session of an entry until it closes.
/// </summary>
public class ConnectionWatcher
{
}
