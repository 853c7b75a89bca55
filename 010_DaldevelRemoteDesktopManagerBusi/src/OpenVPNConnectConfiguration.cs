namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of an OpenVPN Connect VPN: the profile it connects (a file, or the profile's text kept in the entry).
    /// </summary>
    public class OpenVPNConnectConfiguration : BaseAddOnConfiguration<OpenVPNConnectConfiguration>
    {
        public bool Minimized { get; set; }

        public string ProfileData { get; set; }

        public string ProfileName { get; set; }

        public string ProfilePath { get; set; }

        public OpenVPNConnectProfileType ProfileType { get; set; }
    }
}
