using Daldevel.RemoteDesktopManager.Business.VPNOpeners;

namespace Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors
{
    /// <summary>
    /// The kind of VPN that an add-on brings: its sub type is the add-on's ID.
    /// </summary>
    public class AddOnVPNTypeDescriptor(IVPNAddOn vpnAddOn) : VPNTypeDescriptor(VPNApplication.AddOn)
    {
        public IVPNAddOn VPNAddOn => vpnAddOn;

        public override string SubType => VPNAddOn.AddOnID.ToString();

        public override bool SupportCredentials => VPNAddOn.SupportCredentials;

        public override VPNOpener CreateOpener() => new AddOnVPNOpener(VPNAddOn, SubType);
    }
}
