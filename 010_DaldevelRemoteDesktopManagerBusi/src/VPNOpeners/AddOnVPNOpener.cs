/*
 * The add-on does the work in both directions: Open turns the add-on's VPNOpenResult into a
 * VpnResult tagged AddOn with the descriptor's sub type, and Close passes its parameters straight
 * through.
 */
namespace Daldevel.RemoteDesktopManager.Business.VPNOpeners
{
    /// <summary>
    /// Opens an add-on's VPN from the entry's add-on settings, with its variables replaced.
    /// </summary>
    public class AddOnVPNOpener(IVPNAddOn vpnAddOn, string subType) : VPNOpener(VPNApplication.AddOn, subType)
    {
        public override VpnResult Open(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter)
        {
            var parameters = engine.ReplaceVariables(connection.VPN.AddOn.Properties, connection, recursiveLevel: 0, isEscapeVariableEnabled: true, resolveFullTree: true);
            var result = vpnAddOn.Open(engine, parameters, null, connection);

            // When the add-on reports nothing, the result is null, as with the other openers that
            // fail.
            if (result == null)
            {
                return null;
            }

            var vpnResult = Opened(connection, result.Name);
            // Opened() sets Opened to true, and this line overrides it with the add-on's own flag,
            // so a report of false still yields a result.
            vpnResult.Opened = result.Opened;
            vpnResult.VPNProfileName = result.ProfileName;
            return vpnResult;
        }

        public override bool Close(VPNAddOnCloseParameters parameters)
        {
            return vpnAddOn.Close(parameters);
        }
    }
}
