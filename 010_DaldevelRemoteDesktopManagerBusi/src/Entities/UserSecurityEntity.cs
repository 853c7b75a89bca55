namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// The security of a user: the administrator's custom settings as XML.
    /// </summary>
    public class UserSecurityEntity
    {
        /// <summary>
        /// Held as raw XML text; it stays null until set.
        /// </summary>
        public string CustomSecurity { get; set; }
    }
}
