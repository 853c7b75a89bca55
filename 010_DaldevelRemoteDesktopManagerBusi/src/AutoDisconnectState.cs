namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Why the data source was disconnected: nothing, the user's inactivity or the computer's sleep.
    /// </summary>
    public enum AutoDisconnectState
    {
        None,
        Idle,
        StandBy
    }
}
