using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An action that a kind of entry adds to its menu, offered when its condition holds for the entry.
    /// </summary>
    public class ConnectionCustomAction
    {
        public Func<ConnectionEngine, Connection, bool> Condition { get; set; }

        public bool IsEnabled(ConnectionEngine engine, Connection connection) => Condition?.Invoke(engine, connection) ?? true;
    }
}
