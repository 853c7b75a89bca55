namespace Daldevel.RemoteDesktopManager.Business.Helpers
{
    /// <summary>
    /// What a protected file holds once opened.
    /// </summary>
    public class ProtectedContent
    {
        public string Data { get; set; }
    }
}
