namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The app's services that the business library writes through.
    /// </summary>
    public static class BusinessManager
    {
        public static BusinessLogService LogService { get; } = new BusinessLogService();
    }
}
