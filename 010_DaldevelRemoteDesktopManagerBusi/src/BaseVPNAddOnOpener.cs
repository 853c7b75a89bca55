namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens an outside VPN application for a kind of VPN that the app knows (it brings no kind of its own).
    /// </summary>
    public abstract class BaseVPNAddOnOpener
    {
        public abstract bool Close(VPNAddOnCloseParameters closeParameters);

        public abstract IVPNEditorUserControl CreateEditor(DataSources.IConnectionEngine engine);

        public virtual VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection)
        {
            return null;
        }
    }
}
