using System;
using System.Security;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    /// <summary>
    /// What quick connect opens: a host with the kind of session (RDP, ARD, VNC, WEB, SSH) or the ID of a template, and
    /// the credentials, port, gateway and tab title it is given.
    /// </summary>
    public class QuickConnectParameter
    {
        public string HostName { get; set; }

        public string QuickConnectType { get; set; }

        public Connection Connection { get; set; }

        public OpenConnectionMode ConnectionMode { get; set; }

        /// <summary>
        /// Where the credentials come from: by default the user name, domain and password given here.
        /// </summary>
        public CredentialSourceMode CredentialSourceMode { get; set; } = CredentialSourceMode.Field;

        public string CredentialID { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }

        public SecureString Password { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// The port as written (the command line's): a number sets Port.
        /// </summary>
        public string PortString
        {
            get => Port > 0 ? Port.ToString() : string.Empty;
            set => Port = int.TryParse(value, out int port) ? port : 0;
        }

        public string RDGateway { get; set; }

        public Guid GatewayID { get; set; }

        public string TabTitle { get; set; }
    }
}
