namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The state of an entry that a user has open.
    /// </summary>
    public enum ConnectionStateType
    {
        Closed,
        Running
    }
}
