/*
 * Exposes Remote Desktop helpers through IRDPService. These convert between enum values and the
 * integer codes used for authentication level, color, keyboard hook and sound hook, look up
 * keyboard layouts, build credential targets, inject gateways and map client specs. Every member
 * forwards unchanged to the static RDPManager, so paired conversions such as GetSoundHook and
 * GetSoundHookIntValue stay consistent only as far as the manager keeps them so.
 */
using Core;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class RDPService : IRDPService
    {
        public bool IsRemoteDesktop60 => RDPManager.IsRemoteDesktop60;

        public string ServiceName => nameof(RDPService);

        public string BuildCredentialTarget(string host)
        {
            return RDPManager.BuildCredentialTarget(host);
        }

        /// <summary>
        /// The interface member is spelled Authentication while the manager method is
        /// GetAuthentificationLevel; both are the same forwarded conversion from the uint code.
        /// </summary>
        public AuthentificationLevel GetAuthenticationLevel(uint authenticationLevel)
        {
            return RDPManager.GetAuthentificationLevel(authenticationLevel);
        }

        /// <summary>
        /// Inverse of GetAuthenticationLevel, returning the uint code for an enum value.
        /// </summary>
        public uint GetAuthentificationLevelIntValue(AuthentificationLevel authentificationLevel)
        {
            return RDPManager.GetAuthentificationLevelIntValue(authentificationLevel);
        }

        public int GetColorIntValue(ScreenColor color)
        {
            return RDPManager.GetColorIntValue(color);
        }

        public int GetKeyboardHookIntValue(KeyboardHook hook)
        {
            return RDPManager.GetKeyboardHookIntValue(hook);
        }

        /// <summary>
        /// Returns a System.Data.DataTable built by the manager, not a typed list.
        /// </summary>
        public System.Data.DataTable GetKeyboardLayoutDataTable()
        {
            return RDPManager.GetKeyboardLayoutDataTable();
        }

        /// <summary>
        /// Converts a layout ID given as a string into its integer form through the manager.
        /// </summary>
        public int GetKeyboardLayoutId(string layoutID)
        {
            return RDPManager.GetKeyboardLayoutId(layoutID);
        }

        public string GetKeyboardLayoutName(string layoutID)
        {
            return RDPManager.GetKeyboardLayoutName(layoutID);
        }

        public string GetRdpPluginDlls()
        {
            return RDPManager.GetRdpPluginDlls();
        }

        public SoundHook GetSoundHook(int value)
        {
            return RDPManager.GetSoundHook(value);
        }

        public int GetSoundHookIntValue(SoundHook hook)
        {
            return RDPManager.GetSoundHookIntValue(hook);
        }

        public void InjectGateway(ConnectionEngine engine, Connection connection, string gatewayId)
        {
            RDPManager.InjectGateway(engine, connection, gatewayId);
        }

        /// <summary>
        /// Maps the RDP-specific client spec to the general ClientSpec type from the Core
        /// namespace.
        /// </summary>
        public ClientSpec ToClientProtocolSpec(RDPClientSpec clientSpec)
        {
            return RDPManager.ToClientProtocolSpec(clientSpec);
        }
    }
}
