namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The installation-path service as the add-ons call it: where an outside application is installed.
    /// </summary>
    public static class InstallationPathService
    {
        public static string GetFullPathForApplication(string applicationName)
        {
            return Services.InstallationPathService.GetFullPathForApplication(applicationName);
        }
    }
}
