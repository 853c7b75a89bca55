namespace Daldevel.RemoteDesktopManager.Business.VPNOpeners
{
    /// <summary>
    /// Opens and closes one kind of VPN (the kind's application and sub type) for an entry.
    /// </summary>
    public abstract class VPNOpener(VPNApplication application, string applicationSubType = null)
    {
        public VPNApplication Application => application;

        public string ApplicationSubType => applicationSubType;

        public abstract VpnResult Open(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter);

        public abstract bool Close(VPNAddOnCloseParameters parameters);

        /// <summary>
        /// The result of a VPN that opened now for the entry.
        /// </summary>
        protected VpnResult Opened(Connection connection, string name)
        {
            return new VpnResult { Application = Application, ApplicationSubType = ApplicationSubType, Opened = true, Name = name, Owner = connection, VPNConnection = connection };
        }
    }
}
