using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the signed-in user of an engine's data source may do with its entries.
    /// </summary>
    public class EngineRole(ConnectionEngine engine)
    {
        /// <summary>
        /// The user may run the entry: any entry when the user administers the data source or owns the vault.
        /// </summary>
        public bool CanExecute(Connection connection)
        {
            return engine.IsAdminOrVaultOwner;
        }
    }
}
