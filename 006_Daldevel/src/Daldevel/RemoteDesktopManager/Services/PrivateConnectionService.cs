/*
 * Exposes the private vault's engine and current state, plus search, refresh and selection calls,
 * through IPrivateConnectionService by forwarding to the static PrivateConnectionManager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class PrivateConnectionService : IPrivateConnectionService
    {
        public ConnectionEngine Engine => PrivateConnectionManager.Engine;

        public bool IsCurrent => PrivateConnectionManager.IsCurrent;

        /// <summary>
        /// Returns "PersonalConnectionService" rather than the class name, so any lookup by service
        /// name must use this string.
        /// </summary>
        public string ServiceName => "PersonalConnectionService";

        public PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameters)
        {
            return PrivateConnectionManager.FindConnectionIDByName(engine, parameters);
        }

        public void Refresh(ConnectionEngine engine)
        {
            PrivateConnectionManager.Refresh(engine);
        }

        public string SelectConnectionFromList(ConnectionEngine engine, List<string> connectionIDs)
        {
            // Forwards the list with two fixed false flags, so callers of this service cannot set
            // those manager options.
            return PrivateConnectionManager.SelectConnectionFromList(engine, connectionIDs, false, false);
        }
    }
}
