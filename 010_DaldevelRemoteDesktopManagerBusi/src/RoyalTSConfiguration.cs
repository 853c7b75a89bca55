namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a Royal TSX session: a link to a connection of the given kind.
    /// </summary>
    public class RoyalTSConfiguration : BaseAddOnConfiguration<RoyalTSConfiguration>
    {
        /// <summary>
        /// How Royal TSX is opened.
        /// </summary>
        public enum RoyalTSMode
        {
            URL
        }

        public RoyalTSMode Mode { get; set; }

        public string ConnectionType { get; set; }

        public string HostName { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
