/*
 * Exposes quick connect and the localizing of its error codes through IQuickConnectService,
 * forwarding both calls to the static QuickConnectManager.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services.Managers;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class QuickConnectService : IQuickConnectService
    {
        public string ServiceName => nameof(QuickConnectService);

        public bool QuickConnect(ConnectionEngine engine, QuickConnectParameter parameter)
        {
            return QuickConnectManager.QuickConnect(engine, parameter);
        }

        public string ErrorCodeToLocalizedMessage(string errorCode)
        {
            return QuickConnectManager.ErrorCodeToLocalizedMessage(errorCode);
        }
    }
}
