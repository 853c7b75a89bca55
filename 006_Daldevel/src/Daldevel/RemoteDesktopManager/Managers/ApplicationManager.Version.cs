namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        public static string Version => SystemManager.AssemblyVersion.ToString();
    }
}
