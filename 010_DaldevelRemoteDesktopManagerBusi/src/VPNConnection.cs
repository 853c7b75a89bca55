namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VPN that an entry opens before its session.
    /// </summary>
    public class VPNConnection
    {
        public VPNApplication Application { get; set; }

        public string ApplicationSubType { get; set; }
    

        public VPNConnection Clone() => (VPNConnection)MemberwiseClone();
}
}
