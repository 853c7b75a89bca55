namespace Daldevel.Licensing.Enums
{
    /// <summary>
    /// The kinds of application that a descriptor describes. Remote Desktop Manager is the client application: its
    /// descriptor (RemoteDesktopManagerDescriptor) says Client, and the application manager asks for RemoteDesktopManager.
    /// </summary>
    public enum ApplicationType
    {
        Client,
        Agent,
        RemoteDesktopManager = Client,
    }
}
