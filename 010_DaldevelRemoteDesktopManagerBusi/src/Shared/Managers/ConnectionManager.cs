namespace Daldevel.RemoteDesktopManager.Business.Shared.Managers
{
    /// <summary>
    /// The entries' operations that every edition of the app shares (no file in the build calls one yet).
    /// </summary>
    public static class ConnectionManager
    {
    }
}
