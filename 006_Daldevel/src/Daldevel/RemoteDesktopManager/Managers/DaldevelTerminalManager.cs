using System.Collections.Concurrent;
using System.Threading;
using Daldevel.RemoteDesktopManager.Business;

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
    }
}
