using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The status of an entry before it is opened: an entry that a synchronizer expired is not opened.
    /// </summary>
    public static class ConnectionStatusUIManager
    {
        /// <summary>The status that a synchronizer gives an entry it no longer finds.</summary>
        public const string ExpiredStatus = "{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}";

        /// <summary>
        /// Whether the entry may be opened: an expired one shows its status message (or the default one) and is refused.
        /// </summary>
        public static bool ProcessStatus(ConnectionEngine engine, Connection connection, bool automaticCheckOutPossible)
        {
            if (connection.Status == ExpiredStatus)
            {
                UIService.ShowErrorMessage(string.IsNullOrEmpty(connection.StatusMessage) ? MsgResources.ThisEntryIsExpired : connection.StatusMessage);
                return false;
            }

            return true;
        }
    }
}
