namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A section of the entry settings, and whether the user may customize it.
    /// </summary>
    public class ConnectionSettingsCategoryEntity
    {
        /// <summary>
        /// False unless set, so a new section is not customizable.
        /// </summary>
        public bool IsCustomizable { get; set; }

        public string Section { get; set; }
    }
}
