namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The size of the remote desktop.
    /// </summary>
    public enum VMwareViewScreenSize
    {
        NotSet,

        FullScreen,

        Windowed,

        Custom
    }
}
