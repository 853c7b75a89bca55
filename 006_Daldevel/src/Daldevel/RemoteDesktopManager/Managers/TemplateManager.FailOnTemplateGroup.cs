namespace Daldevel.RemoteDesktopManager.Managers
{
    // A copy of TemplateManager.cs's member (the rest of which is not in the build yet), for the synchronizers; it gives way to that file's.
    public static partial class TemplateManager
    {
        public static bool FailOnTemplateGroup { get; set; }
    }
}
