using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Core;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The RDP settings as an RDP session and an RDP file write them: the values of the settings' kinds, the keyboard
    /// layouts, the credential's name and the gateway an entry goes through.
    /// </summary>
    public static class RDPManager
    {
        /// <summary>
        /// The RDP client of this app (its own RDP engine) speaks Remote Desktop 6.0 and later.
        /// </summary>
        public static bool IsRemoteDesktop60 => true;

        /// <summary>
        /// The name under which a host's Remote Desktop credential is kept.
        /// </summary>
        public static string BuildCredentialTarget(string host)
        {
            return "TERMSRV/" + host;
        }

        public static AuthentificationLevel GetAuthentificationLevel(uint authenticationLevel)
        {
            return (AuthentificationLevel)authenticationLevel;
        }

        public static uint GetAuthentificationLevelIntValue(AuthentificationLevel authentificationLevel)
        {
            return (uint)authentificationLevel;
        }

        public static int GetColorIntValue(ScreenColor color)
        {
            return (int)color;
        }

        public static int GetKeyboardHookIntValue(KeyboardHook hook)
        {
            return (int)hook;
        }

        public static SoundHook GetSoundHook(int value)
        {
            return (SoundHook)value;
        }

        public static int GetSoundHookIntValue(SoundHook hook)
        {
            return (int)hook;
        }

        /// <summary>
        /// The keyboard layouts to pick from ("ID", the layout's eight hexadecimal digits, and "Name"): the default
        /// layout of each language, whose identifier is the language's.
        /// </summary>
        public static DataTable GetKeyboardLayoutDataTable()
        {
            var table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("Name");

            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Where(c => c.LCID != CultureInfo.InvariantCulture.LCID && c.LCID != 0x1000)
                .DistinctBy(c => c.LCID)
                .OrderBy(c => c.EnglishName))
            {
                table.Rows.Add(culture.LCID.ToString("X8"), culture.EnglishName);
            }

            return table;
        }

        /// <summary>
        /// The layout's number as the RDP session takes it (0, the system's layout, for none).
        /// </summary>
        public static int GetKeyboardLayoutId(string layoutID)
        {
            return int.TryParse(layoutID, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var id) ? id : 0;
        }

        public static string GetKeyboardLayoutName(string layoutID)
        {
            var id = GetKeyboardLayoutId(layoutID).ToString("X8");
            return GetKeyboardLayoutDataTable().Rows.Cast<DataRow>().FirstOrDefault(row => (string)row["ID"] == id)?["Name"] as string ?? string.Empty;
        }

        /// <summary>
        /// The virtual channel plugins an RDP session loads besides its own: none, the RDP engine brings its channels.
        /// </summary>
        public static string GetRdpPluginDlls()
        {
            return string.Empty;
        }

        /// <summary>
        /// Makes the entry's RDP session go through the gateway entry: its host and credentials.
        /// </summary>
        public static void InjectGateway(ConnectionEngine engine, Connection connection, string gatewayId)
        {
            var gateway = engine.FindConnection(gatewayId);

            if (gateway == null)
                return;

            connection.RDP.GatewayHostname = gateway.Host;
            connection.RDP.GatewayUserName = gateway.HostUserName;
            connection.RDP.GatewayDomain = gateway.HostDomain;
            connection.RDP.GatewayPassword = gateway.HostPassword;
            connection.RDP.GatewayProfileUsageMethod = RDPGatewayProfileUsageMethod.Specific;
            connection.RDP.GatewayUsageMethod = RDPGatewayUsageMethod.Always;
        }

        public static ClientSpec ToClientProtocolSpec(RDPClientSpec clientSpec)
        {
            return clientSpec switch
            {
                RDPClientSpec.ThinClientMode => ClientSpec.ThinClientMode,
                RDPClientSpec.SmallCacheMode => ClientSpec.SmallCacheMode,
                _ => ClientSpec.FullMode
            };
        }
    }
}
