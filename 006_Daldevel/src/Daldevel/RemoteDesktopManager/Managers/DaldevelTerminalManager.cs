using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The app's own terminal sessions (SSH, Telnet, serial): each open one takes typed lines through its input.
    /// </summary>
    public static class DaldevelTerminalManager
    {
        /// <summary>
        /// The input of each open terminal session, by entry ID.
        /// </summary>
        public static ConcurrentDictionary<Guid, TextWriter> OpenTerminals { get; } = new ConcurrentDictionary<Guid, TextWriter>();

        public static bool IsTerminalScriptSupported(Connection connection)
        {
            return connection is { ConnectionType: ConnectionType.DaldevelSshTerminal or ConnectionType.DaldevelTelnetTerminal or ConnectionType.DaldevelSerialTerminal };
        }

        /// <summary>
        /// Types each line, ended by a carriage return, into the entry's open terminal, waiting the delay between lines.
        /// </summary>
        public static void ExecuteTerminalScript(ConnectionEngine engine, Connection connection, string[] lines, int delay)
        {
            if (!OpenTerminals.TryGetValue(connection.ID, out var input))
                return;

            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    Thread.Sleep(delay);

                input.Write(lines[i] + "\r");
                input.Flush();
            }
        }

        /// <summary>
        /// Answers a server's keyboard-interactive prompts: a prompt that asks for a password takes the entry's password,
        /// any other is asked of the user; when one stays unanswered, the request is left unanswered.
        /// </summary>
        public static void OnInteractive(ConnectionEngine engine, object owner, Interactive interactive, TerminalInteractiveParameters parameters)
        {
            var responses = new string[interactive.Prompts.Length];

            for (int i = 0; i < responses.Length; i++)
            {
                string prompt = interactive.Prompts[i];

                if (!string.IsNullOrEmpty(parameters?.Password) && prompt.Contains("password", StringComparison.OrdinalIgnoreCase))
                    responses[i] = parameters.Password;
                else
                    ThreadManager.Invoke(() => responses[i] = UIService.ShowTerminalPrompt(engine, interactive.Instruction, prompt));

                if (responses[i] == null)
                    return;
            }

            interactive.Responses = responses;
        }

        /// <summary>
        /// The algorithms from the options' comma-separated lists, in their order; an empty list offers none of its kind.
        /// </summary>
        public static SshAlgorithms SshAlgorithmList(string cipherList, string hostKeyList, string kexList, string macList)
        {
            return new SshAlgorithms
            {
                Ciphers = SplitAlgorithms(cipherList),
                HostKeys = SplitAlgorithms(hostKeyList),
                KeyExchanges = SplitAlgorithms(kexList),
                Macs = SplitAlgorithms(macList)
            };
        }

        private static string[] SplitAlgorithms(string list)
        {
            return (list ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        /// <summary>
        /// Logs why the terminal closed and tells the user, with the terminal's last message; a closing without a cause says nothing.
        /// </summary>
        public static void ProcessDisconnectionCause(ConnectionEngine engine, Connection connection, Exception disconnectionCause, string lastLogMessage)
        {
            if (disconnectionCause == null)
                return;

            LogManager.LogError(disconnectionCause);
            UIService.ShowErrorMessage(connection.Name + ": " + disconnectionCause.Message, lastLogMessage);
        }

        /// <summary>
        /// Asks the user whether to trust a server's unknown fingerprint: for this time (OK), for good (Yes), else refused.
        /// </summary>
        public static SshServerAuthenticationResponse ShowFingerprintRegistration(ConnectionEngine engine, string host, string fingerprint)
        {
            DialogResult result = DialogResult.Cancel;
            ThreadManager.Invoke(() => result = UIService.ShowFingerprintRegistration(engine, host, fingerprint));

            switch (result)
            {
                case DialogResult.OK:
                    return SshServerAuthenticationResponse.AcceptOnce;
                case DialogResult.Yes:
                    return SshServerAuthenticationResponse.AcceptAndSave;
                default:
                    return SshServerAuthenticationResponse.Reject;
            }
        }
    }
}
