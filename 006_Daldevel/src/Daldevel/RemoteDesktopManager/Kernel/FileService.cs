namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The file service as the add-ons call it: the app's folder of temporary files.
    /// </summary>
    public static class FileService
    {
        private static readonly Services.FileService service = new Services.FileService();

        public static string TempDirectory => service.TempDirectory;
    }
}
