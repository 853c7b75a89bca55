using Daldevel.RemoteDesktopManager.Business.VPNOpeners;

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

        public bool IsAddOn { get; set; }

        public virtual bool SupportCredentials => false;

        public virtual bool SupportDynamicPort => false;

        /// <summary>
        /// The kind opens its VPN itself (it has an opener).
        /// </summary>
        public bool SupportOpen => CreateOpener() != null;

        /// <summary>
        /// What opens and closes this kind of VPN; a kind that the app cannot open here has none.
        /// </summary>
        public virtual VPNOpener CreateOpener() => null;

        public virtual bool IsOpened(Connection connection) => false;

        public virtual void SetDynamicPort(Connection connection, int port)
        {
        }

        /// <summary>
        /// The kind's name, as the lists show it.
        /// </summary>
        public string Name => TypeName(null);
    }
}
