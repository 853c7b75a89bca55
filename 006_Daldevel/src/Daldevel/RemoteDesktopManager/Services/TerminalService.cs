using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Serves both ITerminalService and ITerminalScriptService. Apart from TryResolveSSHJump, every
    /// member forwards to DaldevelTerminalManager.
    /// </summary>
    public class TerminalService : ITerminalService, ITerminalScriptService
    {
        public string ServiceName => "TerminalService";

        /// <summary>
        /// Called when eventing is set on an interactive
        /// Allows implementers to handle how user interaction with SSH.NET terminal is handled
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="interactive"></param>
        /// <param name="parameters"></param>
        public void OnInteractive(ConnectionEngine engine, Interactive interactive, TerminalInteractiveParameters parameters)
        {
            // The second manager argument is always null here. Only engine, interactive and
            // parameters reach it from this service.
            DaldevelTerminalManager.OnInteractive(engine, null, interactive, parameters);
        }

        /// <summary>
        /// Returns a specific string of algorithm names that can be passed directly to SshEndpoints
        /// </summary>
        /// <param name="cipherList"></param>
        /// "aes128-ctr"
        /// "aes192-ctr"
        /// "aes256-ctr"
        /// "aes128-gcm@openssh.com"
        /// "aes256-gcm@openssh.com"
        /// "3des-cbc
        /// "aes128-cbc"
        /// "aes192-cbc"
        /// "aes128-ctr"
        /// "aes192-ctr"
        /// "aes256-ctr"
        /// "aes128-gcm@openssh.com"
        /// "aes256-gcm@openssh.com"
        /// <param name="hostKeyList"></param>
        /// "rsa-sha2-512"
        /// "rsa-sha2-256"
        /// "ssh-rsa"
        /// "rsa-sha2-512-cert-v01@openssh.com"
        /// "rsa-sha2-256-cert-v01@openssh.com"
        /// "ssh-rsa-cert-v01@openssh.com"
        /// "ecdsa-sha2-nistp256"
        /// "ecdsa-sha2-nistp384"
        /// "ecdsa-sha2-nistp521"
        /// "ecdsa-sha2-nistp256-cert-v01@openssh.com"
        /// "ecdsa-sha2-nistp384-cert-v01@openssh.com"
        /// "ecdsa-sha2-nistp521-cert-v01@openssh.com"
        /// "ssh-ed25519"
        /// "ssh-dss"
        /// "ssh-dss-cert-v01@openssh.com"
        /// "ssh-ed25519-cert-v01@openssh.com"
        /// <param name="kexList"></param>
        /// "ecdh-sha2-nistp256"
        /// "ecdh-sha2-nistp384"
        /// "ecdh-sha2-nistp521"
        /// "curve25519-sha256"
        /// "curve25519-sha256@libssh.org"
        /// "diffie-hellman-group18-sha512"
        /// "diffie-hellman-group16-sha512"
        /// "diffie-hellman-group14-sha256"
        /// "diffie-hellman-group14-sha1"
        /// "diffie-hellman-group1-sha1"
        /// "diffie-hellman-group-exchange-sha256"
        /// "diffie-hellman-group-exchange-sha1"
        /// <param name="macList"></param>
        /// from
        /// "hmac-sha2-512"
        /// "hmac-sha2-256"
        /// "hmac-sha2-512-etm@openssh.com"
        /// "hmac-sha2-256-etm@openssh.com"
        /// "hmac-sha1"
        /// "hmac-sha1-96"
        /// to 
        /// "hmac-sha2-512-etm@openssh.com"
        /// "hmac-sha2-256-etm@openssh.com"
        /// "hmac-sha1-etm@openssh.com"
        /// "hmac-sha1-96-etm@openssh.com"
        /// "hmac-sha2-512"
        /// "hmac-sha2-256"
        /// "hmac-sha1"
        /// "hmac-sha1-96"
        /// </param>
        /// <returns></returns>
        public SshAlgorithms SshAlgorithmList(string cipherList, string hostKeyList, string kexList, string macList)
        {
            // The four lists go to the manager untouched. Any filtering or reordering of algorithm
            // names, such as the MAC order shown above, is the manager's doing.
            return DaldevelTerminalManager.SshAlgorithmList(cipherList, hostKeyList, kexList, macList);
        }

        /// <summary>
        /// should return true and set sshJump if ssh jumping is successfully resolved or false otherwise
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="sshGateway"></param>
        /// <param name="connection"></param>
        /// <param name="sshJump"></param>
        /// <returns></returns>
        public bool TryResolveSSHJump(ConnectionEngine engine, SSHGateway sshGateway, Connection connection, out SshJump sshJump)
        {
            sshJump = null;

            return false;
        }

        public void ProcessDisconnectionCause(ConnectionEngine engine, Connection connection, Exception disconnectionCause, string lastLogMessage = "")
        {
            DaldevelTerminalManager.ProcessDisconnectionCause(engine, connection, disconnectionCause, "");
        }

        /// <summary>
        /// called when a terminal receives an unknown fingerprint
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="host"></param>
        /// <param name="fingerprint"></param>
        /// <returns></returns>
        public SshServerAuthenticationResponse ShowFingerprintRegistration(ConnectionEngine engine, string host, string fingerprint)
        {
            // The returned response decides how the connection treats the unknown host key. It is
            // passed back to the caller without change.
            return DaldevelTerminalManager.ShowFingerprintRegistration(engine, host, fingerprint);
        }
    }
}
