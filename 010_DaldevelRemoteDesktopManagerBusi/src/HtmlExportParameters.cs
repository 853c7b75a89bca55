namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How entries are exported to an HTML page: under a password, with who made and changed them.
    /// </summary>
    public class HtmlExportParameters
    {
        public string Password { get; set; }

        public bool IsIncludeCreationMetadata { get; set; }

        public HtmlExportMode Mode { get; set; }

        /// <summary>
        /// The page carries its style sheet and images in itself, rather than beside it in the assets folder.
        /// </summary>
        public bool EmbedAsset { get; set; }
    }
}
