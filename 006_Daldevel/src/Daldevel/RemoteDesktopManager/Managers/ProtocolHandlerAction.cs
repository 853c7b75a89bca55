namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// How the entries that the app opens by itself are shown.
    /// </summary>
    public enum ProtocolHandlerAction
    {
        Default,
        Embedded
    }
}
