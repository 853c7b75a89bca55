/*
 * Exposes ConsoleManager's mode flags, reset and argument runner through the IConsoleService
 * instance interface, and keeps no state of its own.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConsoleService : IConsoleService
    {
        public bool ConsoleMode => ConsoleManager.ConsoleMode;
        public bool IsJump => ConsoleManager.IsJump;

        public string ServiceName => "ConsoleService";

        public void Reset()
        {
            ConsoleManager.Reset();
        }

        /// <summary>
        /// The nullable result from ConsoleManager.Run comes back unchanged.
        /// </summary>
        public int? Run(string[] args)
        {
            return ConsoleManager.Run(args); 
        }
    }
}
