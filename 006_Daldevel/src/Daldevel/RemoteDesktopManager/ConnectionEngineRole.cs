using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the user's role lets the user do with the entries of an engine; the data sources here give their user every right.
    /// </summary>
    public class ConnectionEngineRole
    {
        public bool CanExecute(Connection connection) => true;
    }
}
