namespace Daldevel.Licensing.Enums
{
    /// <summary>
    /// The kinds of application that a descriptor describes.
    /// </summary>
    public enum ApplicationType
    {
        Client,
        Agent,
        RemoteDesktopManager,
    }
}
