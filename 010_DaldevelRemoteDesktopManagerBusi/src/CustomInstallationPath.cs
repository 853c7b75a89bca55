namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an outside application is installed, when not at its usual place.
    /// </summary>
    public class CustomInstallationPath
    {
        public string Path { get; set; }
    }
}
