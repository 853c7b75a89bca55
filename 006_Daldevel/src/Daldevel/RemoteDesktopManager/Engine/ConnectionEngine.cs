using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Engine
{
    /// <summary>
    /// The engine that the app runs on a data source.
    /// </summary>
    public class ConnectionEngine : RemoteDesktopManager.ConnectionEngine
    {
        /// <summary>
        /// Who holds an entry checked out; the entries here are never checked out, so anyone may edit them.
        /// </summary>
        public CheckoutInfo GetCheckoutInfo(Connection connection)
        {
            return new CheckoutInfo(null);
        }
    }
}
