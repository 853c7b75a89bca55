namespace Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors
{
    /// <summary>
    /// One kind of VPN; an "existing" kind reuses a tunnel or session that is already open.
    /// </summary>
    public abstract class VPNTypeDescriptor(VPNApplication application, bool existing = false) : BaseConnectionTypeDescriptor
    {
        public VPNApplication Application => application;

        public string ApplicationSubType => SubType;

        public bool Existing => existing;

        public override string TypeID => "VPN" + Application + SubType;
    }
}
