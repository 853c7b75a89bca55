namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How entries are exported to an HTML page: under a password, with who made and changed them.
    /// </summary>
    public class HtmlExportParameters
    {
        public string Password { get; set; }

        public bool IsIncludeCreationMetadata { get; set; }
    }
}
