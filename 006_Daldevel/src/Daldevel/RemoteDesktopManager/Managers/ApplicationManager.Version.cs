namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        // The application's version (its assembly's): ApplicationManager.cs does not declare it, so this part stays.
        public static string Version => SystemManager.AssemblyVersion.ToString();
    }
}
