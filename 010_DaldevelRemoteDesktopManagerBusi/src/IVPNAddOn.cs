using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A kind of VPN that an add-on brings: it opens the VPN from its settings (kept in the entry as XML) and closes it.
    /// </summary>
    public interface IVPNAddOn
    {
        Guid AddOnID { get; }

        string Name { get; }

        bool SupportCredentials { get; }

        VPNOpenResult Open(ConnectionEngine engine, string parameters, string oneTimePassword, Connection connection);

        bool Close(VPNAddOnCloseParameters closeParameters);
    }
}
