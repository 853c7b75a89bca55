/*
 * Fetches a password for the given parameters by forwarding to the static CyberArkAimManager and
 * returns its result unchanged.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class CyberArkAimService : ICyberArkAimService
    {
        public string ServiceName => "CyberArkAimService";

        public CyberArkAimPassword GetPassword(ConnectionEngine engine, CyberArkAimParameter parameters)
        {
            return CyberArkAimManager.GetPassword(engine, parameters);
        }
    }
}
