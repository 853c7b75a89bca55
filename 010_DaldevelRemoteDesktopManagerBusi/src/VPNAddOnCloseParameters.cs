using Daldevel.RemoteDesktopManager;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What closes a VPN: the entry, its add-on settings with the variables replaced, the VPN's name and profile.
    /// </summary>
    public class VPNAddOnCloseParameters
    {
        public ConnectionEngine Engine { get; set; }

        public string Parameters { get; set; }

        public Connection Session { get; set; }

        public string VPNName { get; set; }

        public string VPNProfileName { get; set; }
    }
}
