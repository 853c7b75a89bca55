/*
 * Holds a proxy's address, port and kind, its bypass list and local-bypass flag, and a user name,
 * domain and password, along with a flag for using them.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The proxy that the app's web requests go through.
    /// </summary>
    public class ProxySettings
    {
        public string Address { get; set; }

        public string BypassList { get; set; }

        public bool BypassOnLocal { get; set; }

        public string Domain { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// A plain int with no range check, zero when unset.
        /// </summary>
        public int Port { get; set; }

        public ProxySettingType ProxySettingType { get; set; }

        public bool UseSpecificCredential { get; set; }

        public string UserName { get; set; }
    }
}
