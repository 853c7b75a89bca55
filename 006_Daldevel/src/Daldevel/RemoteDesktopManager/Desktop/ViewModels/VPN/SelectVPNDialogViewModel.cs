using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Desktop.ViewModels.VPN
{
    /// <summary>
    /// The dialog that picks the VPN an entry opens: the VPNs offered (those of the entry's folder first) and the one picked.
    /// </summary>
    public class SelectVPNDialogViewModel(ConnectionEngine engine)
    {
        public ConnectionEngine Engine => engine;

        public string Title { get; private set; }

        public List<Connection> VPNs { get; } = new List<Connection>();

        public Connection SelectedVPN { get; set; }

        public void LoadVPNList(Connection[] vpns, string connectionName, string groupName)
        {
            Title = string.IsNullOrEmpty(groupName) ? connectionName : groupName + "\\" + connectionName;
            VPNs.Clear();
            VPNs.AddRange(vpns);
            SelectedVPN = VPNs.Count > 0 ? VPNs[0] : null;
        }
    }
}
