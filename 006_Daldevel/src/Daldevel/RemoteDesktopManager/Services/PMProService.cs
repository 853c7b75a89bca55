/*
 * Wraps the PMPro credential operations behind IPMProService, forwarding each call unchanged to
 * the static PMProManager and returning its result. The service holds no state, so any instance
 * behaves the same.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class PMProService : IPMProService
    {
        public string ServiceName => nameof(PMProService);

        public string GetAccountName(CredentialsConnection connection)
        {
            return PMProManager.GetAccountName(connection);
        }

        public PMProToken[] GetAllLocalTokens(ConnectionEngine engine)
        {
            return PMProManager.GetAllLocalTokens(engine);
        }

        public string GetPassword(CredentialsConnection connection)
        {
            return PMProManager.GetPassword(connection);
        }

        /// <summary>
        /// The engine and stored token pass through as given; the resolved string comes from
        /// PMProManager.
        /// </summary>
        public string ResolveLocalToken(ConnectionEngine engine, string storedToken)
        {
            return PMProManager.ResolveLocalToken(engine, storedToken);
        }
    }
}
